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
			Hold(KeyCodes(words[1]), 0);
			break;
		case "hold":
			Hold(KeyCodes(words[1]), Seconds(words[2]));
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

	/// <summary>
	/// One key, or several joined by '+'.
	/// </summary>
	private static KeyCode[] KeyCodes(string word)
	{
		string[] names = word.Split('+');
		KeyCode[] keys = new KeyCode[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			if (!Enum.TryParse(names[i], true, out keys[i]))
			{
				throw new FormatException();
			}
		}
		return keys;
	}

	/// <summary>
	/// The keys go down together for at least one frame, stay down for the seconds given, then come up together.
	/// </summary>
	private static void Hold(KeyCode[] keys, float seconds)
	{
		SetKeys(keys, true);
		EngineHost.Step();
		EngineHost.Run(seconds);
		SetKeys(keys, false);
		EngineHost.Step();
	}

	private static void SetKeys(KeyCode[] keys, bool down)
	{
		foreach (KeyCode key in keys)
		{
			EngineHost.SetKey(key, down);
		}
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
