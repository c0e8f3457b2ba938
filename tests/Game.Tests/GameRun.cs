using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the start does, in a data folder of its own, and drives it with the
/// start's commands. The output holds what the start would print: the commands' lines and, in
/// between, what the engine prints (logs, exceptions).
/// </summary>
public class GameRun
{
	public readonly StringWriter output = new StringWriter();
	public readonly string dataDir;

	public GameRun(string dataDir = null, string deviceId = "device-1", bool offline = false)
	{
		this.dataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", this.dataDir);
		Environment.SetEnvironmentVariable("GAME_DEVICE_ID", deviceId);
		Environment.SetEnvironmentVariable("GAME_OFFLINE", offline ? "1" : null);
		Environment.SetEnvironmentVariable("GAME_NO_ADS", null);
		Environment.SetEnvironmentVariable("GAME_SIGNIN_ID", null);
		EngineLoop.Reset();
		ForgetStaticHandlers();
		PhotonServer.Reset();
		UnityEngine.Purchasing.BillingStore.SetPaysForTests(false);
		Printing(() =>
		{
			Scene.Build();
			EngineLoop.Step();
		});
	}

	// The engine prints on the console; while the game runs, the console is the run's output.
	void Printing(Action game)
	{
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try
		{
			game();
		}
		finally
		{
			Console.SetOut(console);
		}
	}

	// Each run is a new process for the game: handlers that an earlier scene left on static events go.
	static void ForgetStaticHandlers()
	{
		List<Type> types = new List<Type>(typeof(GameProfile).Assembly.GetTypes());
		types.Add(typeof(GameEnginePlayerAccount<PlayerAccount>));
		foreach (Type type in types)
		{
			if (type.ContainsGenericParameters)
			{
				continue;
			}
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (typeof(Delegate).IsAssignableFrom(field.FieldType) && !field.IsInitOnly && !field.IsLiteral)
				{
					field.SetValue(null, null);
				}
			}
		}
	}

	public string Do(params string[] commands)
	{
		Printing(() =>
		{
			foreach (string command in commands)
			{
				Commands.Run(command, output);
			}
		});
		return output.ToString();
	}

	public string Screen()
	{
		StringWriter screen = new StringWriter();
		Commands.Screen(screen);
		return screen.ToString();
	}
}
