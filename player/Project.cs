using UnityEngine;

/// <summary>
/// The host's part of the Unity project: its settings, blank placeholder assets and the scenes.
/// </summary>
public static class Project
{
	public const int GUI_LAYER = 8;

	/// <summary>
	/// Prepares a fresh engine: project settings, then every asset and scene the game loads.
	/// </summary>
	public static void Setup()
	{
		EngineHost.SetScreenSize(1024, 768);
		EngineHost.SetLayerName(GUI_LAYER, "GUI");
		Levels.SetPhysics();
		Levels.Register();
	}
}
