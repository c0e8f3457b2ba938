using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's side of the start: one command a line, run on the scene's simulated time. Each
/// command writes one line saying what it did; what the game logs comes in between.
/// </summary>
public static class Commands
{
	const int kSwipeFrames = 6;

	/// <summary>
	/// Runs one command line. False when the player quits or the game asked to close.
	/// </summary>
	public static bool Run(string line, TextWriter output)
	{
		string trimmed = line.Trim();
		if (trimmed.Length == 0 || trimmed.StartsWith("#"))
		{
			return true;
		}
		int space = trimmed.IndexOf(' ');
		string command = space < 0 ? trimmed : trimmed.Substring(0, space);
		string argument = space < 0 ? string.Empty : trimmed.Substring(space + 1).Trim();

		switch (command)
		{
			case "wait":
				float seconds;
				if (!TryParseSeconds(argument, out seconds, output))
				{
					break;
				}
				EngineLoop.Run(seconds);
				output.WriteLine("waited " + Format(seconds) + " s");
				break;
			case "tap":
				Press(true);
				Press(false);
				output.WriteLine("tapped");
				break;
			case "press":
				Press(true);
				output.WriteLine("pressed");
				break;
			case "release":
				Press(false);
				output.WriteLine("released");
				break;
			case "hold":
				float holdSeconds;
				if (!TryParseSeconds(argument, out holdSeconds, output))
				{
					break;
				}
				Press(true);
				EngineLoop.Run(holdSeconds);
				Press(false);
				output.WriteLine("held " + Format(holdSeconds) + " s");
				break;
			case "swipe":
				if (argument != "left" && argument != "right")
				{
					output.WriteLine("error: swipe left or swipe right");
					break;
				}
				Swipe(argument == "left");
				output.WriteLine("swiped " + argument);
				break;
			case "click":
				Click(argument, output);
				break;
			case "type":
				Type(argument, output);
				break;
			case "screen":
				Screen(output);
				break;
			case "quit":
				output.WriteLine("bye");
				return false;
			default:
				output.WriteLine("error: unknown command '" + command + "' (wait S, tap, press, release, hold S, swipe left|right, click NAME, type NAME TEXT, screen, quit)");
				break;
		}

		if (Application.quitRequested)
		{
			output.WriteLine("the game closed");
			return false;
		}
		return true;
	}

	static bool TryParseSeconds(string text, out float seconds, TextWriter output)
	{
		if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0)
		{
			return true;
		}
		output.WriteLine("error: expected seconds, got '" + text + "'");
		return false;
	}

	static string Format(float value)
	{
		return value.ToString("0.###", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Presses or lets go of the mouse button and runs the frame that sees it.
	/// </summary>
	static void Press(bool held)
	{
		Input.SetMouseButton(0, held);
		EngineLoop.Step();
	}

	/// <summary>
	/// A drag across the middle of the screen: down at one side, moved over a few frames, up at
	/// the other side.
	/// </summary>
	static void Swipe(bool left)
	{
		float y = UnityEngine.Screen.height * 0.5f;
		float from = UnityEngine.Screen.width * (left ? 0.75f : 0.25f);
		float to = UnityEngine.Screen.width * (left ? 0.25f : 0.75f);
		Input.mousePosition = new Vector3(from, y, 0);
		Press(true);
		for (int i = 1; i <= kSwipeFrames; ++i)
		{
			Input.mousePosition = new Vector3(from + (to - from) * i / kSwipeFrames, y, 0);
			EngineLoop.Step();
		}
		Press(false);
	}

	/// <summary>
	/// A click lands in a frame, after the Start of what has just been shown (a button that adds
	/// its own listener in Start answers at once).
	/// </summary>
	static void Click(string name, TextWriter output)
	{
		EngineLoop.Step();
		Button button = FindActive<Button>(name);
		if (button == null)
		{
			output.WriteLine("error: no active button named '" + name + "'");
		}
		else if (!button.Press())
		{
			output.WriteLine("error: button '" + name + "' does not take clicks now");
		}
		else
		{
			output.WriteLine("clicked " + name);
		}
	}

	static void Type(string argument, TextWriter output)
	{
		int space = argument.IndexOf(' ');
		string name = space < 0 ? argument : argument.Substring(0, space);
		string text = space < 0 ? string.Empty : argument.Substring(space + 1);
		InputField field = FindActive<InputField>(name);
		if (field == null)
		{
			output.WriteLine("error: no active input field named '" + name + "'");
			return;
		}
		field.text = text;
		output.WriteLine("typed into " + name);
	}

	/// <summary>
	/// The first active component of the type on an object of that name; a copy made from a
	/// prefab answers to the prefab's name too.
	/// </summary>
	static T FindActive<T>(string name) where T : Component
	{
		if (name.Length == 0)
		{
			return null;
		}
		foreach (T component in UnityEngine.Object.FindObjectsOfType<T>())
		{
			string objectName = component.gameObject.name;
			if (objectName == name || objectName == name + "(Clone)")
			{
				return component;
			}
		}
		return null;
	}

	/// <summary>
	/// The menu on top, every visible text as "path: text", the selected track in the track
	/// selection, and the bike during a race.
	/// </summary>
	public static void Screen(TextWriter output)
	{
		GameEngineMenu menu = GameEngineMenuManager.menuManager != null ? GameEngineMenuManager.menuManager.CurrentMenu : null;
		output.WriteLine("menu: " + (menu != null ? menu.gameObject.name : "none"));
		foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
		{
			if (!string.IsNullOrEmpty(text.text))
			{
				output.WriteLine(PathOf(text.transform) + ": " + text.text.Replace("\n", " / "));
			}
		}

		MenuTrackSelect trackSelect = menu as MenuTrackSelect;
		if (trackSelect != null)
		{
			foreach (LevelNode node in trackSelect.levelNodes)
			{
				if (node.rectTransform.localPosition.x + trackSelect.tracksPanel.localPosition.x == 0)
				{
					output.WriteLine("selected: " + node.labelName.text);
				}
			}
		}

		LevelManager levelManager = Scene.LevelManager;
		Driver driver = Scene.Driver;
		if (levelManager != null && driver != null && !driver.DemoMode && levelManager.activeLevel != null)
		{
			Vector3 position = driver.transform.position;
			output.WriteLine(string.Format(CultureInfo.InvariantCulture, "driver: {0} x={1:0.00} y={2:0.00} lane={3} wheelie={4:0} state={5} time={6:0.00}",
				levelManager.activeLevel.name, position.x, position.y, LaneOf(levelManager.activeLevel, position.y), WheelieAngle(driver), StateOf(driver), Scene.Stats.time));
		}
	}

	static string PathOf(Transform transform)
	{
		StringBuilder path = new StringBuilder(transform.name);
		for (Transform parent = transform.parent; parent != null; parent = parent.parent)
		{
			path.Insert(0, parent.name + "/");
		}
		return path.ToString();
	}

	/// <summary>
	/// The lane the bike rides on, 1 for the top one.
	/// </summary>
	static int LaneOf(Level level, float driverY)
	{
		List<float> lanes = new List<float>();
		for (int i = 0; i < level.transform.childCount; ++i)
		{
			Transform child = level.transform.GetChild(i);
			if (child.CompareTag("Lane"))
			{
				lanes.Add(child.position.y);
			}
		}
		lanes.Sort();
		lanes.Reverse();
		int best = 0;
		for (int i = 1; i < lanes.Count; ++i)
		{
			if (Math.Abs(lanes[i] - driverY) < Math.Abs(lanes[best] - driverY))
			{
				best = i;
			}
		}
		return best + 1;
	}

	static float WheelieAngle(Driver driver)
	{
		float angle = driver.transform.rotation.eulerAngles.z;
		return angle > 180 ? angle - 360 : angle;
	}

	static string StateOf(Driver driver)
	{
		if (driver.isExploded)
		{
			return "crashed";
		}
		if (driver.HasFinished)
		{
			return "finished";
		}
		if (!driver.AllowDrive)
		{
			return "waiting for green";
		}
		if (driver.IsHalted)
		{
			return "halted";
		}
		return "riding";
	}
}
