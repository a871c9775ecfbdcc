using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using DeepThought;

/// <summary>
/// The "Main" scene, and its setup component: once the tree is built, every screen script goes on
/// its dock with its fields filled from the dock's uiobjs of the same names.
/// </summary>
public class MainScene : MonoBehaviour
{
	// Dock name, then the screen script on its GameObject.
	static readonly string[,] Screens =
	{
		{ "Intro", "IntroScreen" }, { "MainMenu", "MainMenu" }, { "Options", "OptionsScreen" },
		{ "Pause", "PauseScreen" }, { "Stats", "StatsScreen" }, { "Loading", "LoadingScreen" },
		{ "popup", "Popup" }, { "Game", "HUD" }, { "Results", "ResultsScreen" },
		{ "CharacterUpgrade", "CharacterUpgrade" }
	};

	// The tree the screens were last set up for.
	static Neuron s_setUp;

	public static void Register()
	{
		EngineHost.RegisterScene("Main", Build);
	}

	static void Build()
	{
		GameObject host = new GameObject("DeepThought");
		host.AddComponent<DeepThoughtBehaviour>();
		host.AddComponent<MainScene>();
		host.AddComponent<LevelLoader>();

		LoadingBarGUITexture bar = new GameObject("LoadingBar").AddComponent<LoadingBarGUITexture>();
		bar.splashTexture = (Texture)Resources.Load("Loading/splash");
		bar.barTexture = (Texture)Resources.Load("Loading/bar");
		bar.barCoverTexture = (Texture)Resources.Load("Loading/barCover");
		bar.initialWidth = 1024;
		bar.initialHeight = 768;
	}

	void Awake()
	{
		// "Main" loaded again: the host leaves at once, before its LevelLoader takes the instance.
		if (DeepThoughtBehaviour.Root == s_setUp)
		{
			DestroyImmediate(gameObject);
			return;
		}
		s_setUp = DeepThoughtBehaviour.Root;

		GUILayoutFacade layout = Facades<GUILayoutFacade>.Instance;
		for (int i = 0; i < Screens.GetLength(0); i++)
		{
			GUIScreenDock dock = layout.GetDock(Screens[i, 0]);
			Fill(dock.gameObject.AddComponent(Screens[i, 1]), dock);
		}

		MainMenu menu = layout.GetDock("MainMenu").gameObject.GetComponent<MainMenu>();
		List<LevelBox> boxes = new List<LevelBox>();
		foreach (Neuron box in Find(layout.GetDock("MainMenu"), "LevelBoxes").Children)
		{
			if (box is GUIObject)
			{
				boxes.Add(((GUIObject)box).gameObject.AddComponent<LevelBox>());
			}
		}
		menu.boxes = boxes.ToArray();

		Popup popup = layout.GetDock("popup").gameObject.GetComponent<Popup>();
		popup.popups.Add(new PopupConfig { name = "Quit", title = "Quit", message = "Quit the level?" });
		popup.popups.Add(new PopupConfig { name = "Spend Point Dialog", title = "Upgrade", message = "Spend a point?" });

		AddButtons(layout);
	}

	/// <summary>Fills a script's uiobj fields: by name, arrays from name0, name1..., UpgradeBar's bar.</summary>
	static void Fill(Component script, Neuron dock)
	{
		foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (field.FieldType == typeof(GUIEd_Object))
			{
				field.SetValue(script, Find(dock, field.Name).monoObject);
			}
			else if (field.FieldType == typeof(UpgradeBar))
			{
				((UpgradeBar)field.GetValue(script)).bar = Find(dock, field.Name).monoObject;
			}
			else if (field.FieldType == typeof(GUIEd_Object[]))
			{
				List<GUIEd_Object> items = new List<GUIEd_Object>();
				for (GUIObject item; (item = Find(dock, field.Name + items.Count)) != null; )
				{
					items.Add(item.monoObject);
				}
				field.SetValue(script, items.ToArray());
			}
		}
	}

	/// <summary>The uiobj of that name: a child first, else the first found deeper down.</summary>
	static GUIObject Find(Neuron node, string name)
	{
		GUIObject found = node.tryGetChild(name) as GUIObject;
		foreach (Neuron child in node.Children)
		{
			if (found == null)
			{
				found = Find(child, name);
			}
		}
		return found;
	}

	static void AddButtons(Neuron node)
	{
		foreach (Neuron child in node.Children)
		{
			// Inited here: Button.InitAll finds only active buttons, and the docks' objects start inactive.
			if (child is GUIObject && child.tryGetChild("Rollover") is GUIObject)
			{
				((GUIObject)child).gameObject.AddComponent<Button>().Init();
			}
			AddButtons(child);
		}
	}
}
