using UnityEngine;

/// <summary>
/// Starts the game: sets the project up, loads "Main" and runs frames.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		EngineHost.PlayerPrefsPath = "game.prefs";
		Project.Setup();
		Application.LoadLevel("Main");
		EngineHost.Run(5);
	}
}
