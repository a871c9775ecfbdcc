using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using DeepThought;

/// <summary>
/// The typed commands of the start, one a line; frames run while a command waits.
/// </summary>
public static class Commands
{
	public static void Run(TextReader input)
	{
		string line;
		while ((line = input.ReadLine()) != null)
		{
			string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			if (words[0] == "quit")
			{
				return;
			}
			try
			{
				Execute(words);
			}
			catch (FormatException)
			{
				Console.WriteLine("Cannot read the command: " + line.Trim());
			}
			catch (IndexOutOfRangeException)
			{
				Console.WriteLine("Cannot read the command: " + line.Trim());
			}
		}
	}

	private static void Execute(string[] words)
	{
		switch (words[0])
		{
		case "wait":
			EngineHost.Run(Seconds(words[1]));
			break;
		case "press":
			Hold(Key(words[1]), 0);
			break;
		case "hold":
			Hold(Key(words[1]), Seconds(words[2]));
			break;
		case "click":
			Click(words[1]);
			break;
		case "screen":
			Show();
			break;
		default:
			throw new FormatException();
		}
	}

	private static float Seconds(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	private static KeyCode Key(string word)
	{
		KeyCode key;
		if (!Enum.TryParse(word, true, out key))
		{
			throw new FormatException();
		}
		return key;
	}

	/// <summary>
	/// The key goes down for at least one frame, stays down for the seconds given, then comes up.
	/// </summary>
	private static void Hold(KeyCode key, float seconds)
	{
		EngineHost.SetKey(key, true);
		EngineHost.Step();
		EngineHost.Run(seconds);
		EngineHost.SetKey(key, false);
		EngineHost.Step();
	}

	/// <summary>
	/// The mouse moves to the centre of the object's screen rect, presses and releases, one frame each.
	/// </summary>
	private static void Click(string path)
	{
		int split = path.IndexOf('/');
		GUIObject target = split > 0 ? GUIObject.Find(path.Substring(split + 1), path.Substring(0, split)) : null;
		if (target == null)
		{
			Console.WriteLine("No GUI object " + path);
			return;
		}
		Rect rect = target.screenRect;
		EngineHost.SetMousePosition(new Vector3(rect.x + rect.width / 2, rect.y + rect.height / 2, 0));
		EngineHost.Step();
		EngineHost.SetMouseButton(0, true);
		EngineHost.Step();
		EngineHost.SetMouseButton(0, false);
		EngineHost.Step();
	}

	/// <summary>
	/// Prints the current location and every shown text of the active docks that is on the screen, with its object's path.
	/// </summary>
	private static void Show()
	{
		Console.WriteLine("Location: " + Facades<FlowFacade>.Instance.CurrentLocation);
		foreach (Neuron dock in Facades<GUILayoutFacade>.Instance.Children)
		{
			if (dock is GUIScreenDock && ((GUIScreenDock)dock).active)
			{
				ShowTexts(dock);
			}
		}
	}

	private static void ShowTexts(Neuron node)
	{
		foreach (Neuron child in node.Children)
		{
			GUIObject shown = child as GUIObject;
			if (shown == null)
			{
				continue;
			}
			if (shown.isShown && shown.guiText.Length > 0 && OnScreen(shown.screenRect))
			{
				Console.WriteLine("  " + shown.monoObject.path + ": " + shown.shownText);
			}
			ShowTexts(shown);
		}
	}

	private static bool OnScreen(Rect rect)
	{
		return rect.xMax > 0 && rect.x < Screen.width && rect.yMax > 0 && rect.y < Screen.height;
	}
}
