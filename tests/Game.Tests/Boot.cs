using System.IO;
using UnityEngine;
using DeepThought;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the engine stand-in afresh and boots the DeepThought tree as the game does.
/// </summary>
public static class Boot
{
	public static StringWriter Output;

	public static readonly string SaveFile = Path.Combine(Path.GetTempPath(), "game-tests.prefs");

	/// <summary>
	/// A fresh engine; keepSave keeps the PlayerPrefs file of the run before, as a restart does.
	/// </summary>
	public static void Engine(bool keepSave = false)
	{
		EngineHost.Reset();
		EngineHost.SetSeed(1);
		if (!keepSave)
		{
			File.Delete(SaveFile);
		}
		EngineHost.PlayerPrefsPath = SaveFile;
		Output = new StringWriter();
		EngineHost.Output = Output;
		EngineHost.SetLayerName(8, "GUI");
	}

	public static Neuron Tree(bool keepSave = false)
	{
		Engine(keepSave);
		new GameObject("DeepThought").AddComponent<DeepThoughtBehaviour>();
		EngineHost.Step();
		return DeepThoughtBehaviour.Root;
	}
}
