using System;
using UnityEngine;

/// <summary>
/// Starts the game: builds the scene, runs the first frame, in which the main menu opens, and
/// then reads one command a line from standard input until quit or the end of input.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scene.Build();
		EngineLoop.Step();
		Console.WriteLine("started: " + Describe(GameEngineMenuManager.menuManager.CurrentMenu));

		string line;
		while ((line = Console.In.ReadLine()) != null)
		{
			if (!Commands.Run(line, Console.Out))
			{
				break;
			}
		}
		EngineLoop.Quit();
	}

	static string Describe(GameEngineMenu menu)
	{
		return menu != null ? menu.gameObject.name + " shown" : "no menu shown";
	}
}
