using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game: sets the project up, loads "Main" and plays the typed commands, from standard
/// input or from the file named as the argument.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		EngineHost.PlayerPrefsPath = "game.prefs";
		Project.Setup();
		Application.LoadLevel("Main");
		EngineHost.Run(0.1f);
		Commands.Run(args.Length > 0 ? File.OpenText(args[0]) : Console.In);
	}
}
