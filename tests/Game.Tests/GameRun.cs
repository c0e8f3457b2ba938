using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the start does, in a data folder of its own, and drives it with the
/// start's commands.
/// </summary>
public class GameRun
{
	public readonly StringWriter output = new StringWriter();
	public readonly string dataDir;

	public GameRun(string dataDir = null, string deviceId = "device-1")
	{
		this.dataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", this.dataDir);
		Environment.SetEnvironmentVariable("GAME_DEVICE_ID", deviceId);
		Environment.SetEnvironmentVariable("GAME_OFFLINE", null);
		Environment.SetEnvironmentVariable("GAME_NO_ADS", null);
		Environment.SetEnvironmentVariable("GAME_SIGNIN_ID", null);
		EngineLoop.Reset();
		Scene.Build();
		EngineLoop.Step();
	}

	public string Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			Commands.Run(command, output);
		}
		return output.ToString();
	}

	public string Screen()
	{
		StringWriter screen = new StringWriter();
		Commands.Screen(screen);
		return screen.ToString();
	}
}
