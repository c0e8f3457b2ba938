using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The device's saved game data. The plist is read from the data directory (GAME_DATA_DIR,
/// default ./game-data) when the storage is made, and written by Save and when the app is paused,
/// quits or the storage goes away. Each device id (GAME_DEVICE_ID) keeps its own file.
/// </summary>
public class GameEngineStorage : GameEngineSingleton<GameEngineStorage>
{
	public enum InstallType
	{
		FREE,
		PAID
	}

	public GameEnginePlist plist = GameEnginePlist.Load(GetStoragePath());

	/// <summary>
	/// How the game was first installed; a paid install never shows ads.
	/// </summary>
	public InstallType appFirstInstallType = InstallType.FREE;

	public void Save()
	{
		plist.Save();
	}

	void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			Save();
		}
	}

	void OnApplicationQuit()
	{
		Save();
	}

	void OnDestroy()
	{
		Save();
	}

	static string GetStoragePath()
	{
		string directory = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
		if (string.IsNullOrEmpty(directory))
		{
			directory = "game-data";
		}

		string fileName = "storage.plist";
		string deviceId = Environment.GetEnvironmentVariable("GAME_DEVICE_ID");
		if (!string.IsNullOrEmpty(deviceId))
		{
			foreach (char c in Path.GetInvalidFileNameChars())
			{
				deviceId = deviceId.Replace(c, '_');
			}
			fileName = "storage-" + deviceId + ".plist";
		}
		return Path.Combine(directory, fileName);
	}
}
