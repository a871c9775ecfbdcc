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
		// Tags need no list here: the stand-in takes any tag name.
		EngineHost.SetLayerName(GUI_LAYER, "GUI");
		EngineHost.SetLayerName(9, "Player");
		EngineHost.SetLayerName(10, "Enemy");
		EngineHost.SetLayerName(11, "Level Only");
		EngineHost.SetLayerName(12, "Projectile");
		EngineHost.SetLayerName(13, "Level");
		Assets.Register();
		MainScene.Register();
		Levels.SetPhysics();
		Levels.Register();
	}
}
