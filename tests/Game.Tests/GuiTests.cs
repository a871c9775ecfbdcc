/*
 * Checks the GUI layer on its own, mostly from Boot.Tree without the game flow. It covers docks
 * showing and hiding their objects, buttons reacting to hover and press, localised text, materials
 * and texture packs. It also covers hit testing by depth and bounds, and rows loaded from markup.
 * Point and Click step the engine once per mouse change, so a test can assert between hover, press
 * and release. Some tests attach screen components themselves, or merge extra markup into a dock,
 * to build the case they need.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using DeepThought;
using Xunit;

public class GuiTests
{
	/// <summary>
	/// Records the GUI events sent to it by name.
	/// </summary>
	public class Probe : MonoBehaviour
	{
		public List<string> heard = new List<string>();

		/// <summary>
		/// Named by the onpress='Hit' attribute in markup merged into a dock, so a click calls it
		/// with the object that was hit.
		/// </summary>
		void Hit(GUIEd_Object clicked)
		{
			heard.Add(clicked.name);
		}
	}

	static GUIScreenDock Dock(string name)
	{
		return Facades<GUILayoutFacade>.Instance.GetDock(name);
	}

	static GUIEd_Object Mono(string path)
	{
		return GUIObject.Find(path).monoObject;
	}

	static void Point(GUIObject target)
	{
		Rect rect = target.screenRect;
		EngineHost.SetMousePosition(new Vector3(rect.x + rect.width / 2, rect.y + rect.height / 2, 0));
		EngineHost.Step();
	}

	static void Click(GUIObject target)
	{
		Point(target);
		EngineHost.SetMouseButton(0, true);
		EngineHost.Step();
		EngineHost.SetMouseButton(0, false);
		// Only one frame runs after the release: enough for the click to land, but not for longer
		// animations.
		EngineHost.Step();
	}

	[Fact]
	public void DockShowsAndHidesWithItsObjectsAndOutlivesSceneLoads()
	{
		Boot.Tree();
		// The two-argument form looks the object up under the named dock and returns null for a
		// dock that does not exist.
		GUIObject title = GUIObject.Find("title", "Options");
		Assert.False(title.isShown);
		Assert.Null(GUIObject.Find("title", "Nope"));

		Dock("Options").active = true;
		Assert.True(title.isShown);
		// The object's transform is parented under the dock's, which is how the dock's activity
		// hides and shows it.
		Assert.Same(Dock("Options").gameObject.transform, title.gameObject.transform.parent);
		Assert.Equal("Options/title", title.monoObject.path);

		EngineHost.RegisterScene("Empty", () => {});
		Application.LoadLevel("Empty");
		EngineHost.Step();
		Assert.True(title.isShown);

		Dock("Options").active = false;
		Assert.False(title.isShown);
		Assert.False(title.gameObject.activeInHierarchy);
	}

	[Fact]
	public void ClickReachesTheMethodInTheDataAndButtonsShowTheirStates()
	{
		Boot.Tree();
		GUIScreenDock dock = Dock("Options");
		// The screen component is attached here and its references are wired by path before the
		// dock is shown.
		OptionsScreen screen = dock.gameObject.AddComponent<OptionsScreen>();
		screen.versionLabel = Mono("Options/versionLabel");
		screen.noMusicIcon = Mono("Options/musicToggle/noMusicIcon");
		screen.noSfxIcon = Mono("Options/sfxToggle/noSfxIcon");
		screen.link1 = Mono("Options/link1");
		screen.link2 = Mono("Options/link2");
		screen.link3 = Mono("Options/link3");
		GUIObject toggle = GUIObject.Find("Options/musicToggle");
		toggle.gameObject.AddComponent<Button>().Init();
		GameObject over = toggle.gameObject.transform.Find("Rollover").gameObject;
		GameObject down = toggle.gameObject.transform.Find("Down").gameObject;
		dock.active = true;

		Point(toggle);
		Assert.True(over.activeSelf);
		EngineHost.SetMouseButton(0, true);
		EngineHost.Step();
		Assert.False(over.activeSelf);
		// Pressing swaps Rollover for Down, but the toggle has not acted yet: the icon is still
		// hidden.
		Assert.True(down.activeSelf);
		Assert.False(screen.noMusicIcon.visible);
		EngineHost.SetMouseButton(0, false);
		EngineHost.Step();
		Assert.False(down.activeSelf);
		// The toggle acts on release, which shows the no music icon.
		Assert.True(screen.noMusicIcon.visible);

		Click(GUIObject.Find("Options/link2"));
		string output = Boot.Output.ToString();
		Assert.Contains("[open url] http://localhost/terms.html", output);
		Assert.DoesNotContain("[sound]", output);
		Assert.DoesNotContain("Error", output);
	}

	[Fact]
	public void TextIdsShowTheirLocalisedStringElseThemselves()
	{
		Boot.Tree();
		GUIObject box = GUIObject.Find("MainMenu/LevelBoxes/level3");
		box.gameObject.AddComponent<LevelBox>().Initialise(3);
		GUIObject label = GUIObject.Find("MainMenu/LevelBoxes/level3/lvlNameLabel");
		// The label holds the text id; shownText is the localised string found under the dock name
		// and the id joined by a dot.
		Assert.Equal("levelName3", label.guiText);
		Assert.Equal("Lightning Peaks", label.shownText);
		Assert.Equal("0", GUIObject.Find("MainMenu/LevelBoxes/level3/enemiesText/enemiesKilledLbl").shownText);

		LocalisationFacade strings = Facades<LocalisationFacade>.Instance;
		Assert.Equal("Lightning Peaks", strings.GetString("MainMenu.levelName3"));
		// For a missing key, GetStringOrEmpty gives an empty string and GetString gives the key
		// itself.
		Assert.Equal("", strings.GetStringOrEmpty("MainMenu.levelName7"));
		Assert.Equal("MainMenu.levelName7", strings.GetString("MainMenu.levelName7"));
	}

	[Fact]
	public void VertexColoursTextStylesAndTexturePacksWorkOnGuiMaterials()
	{
		Boot.Engine();
		Texture2D texture = new Texture2D(256, 128);
		EngineHost.RegisterAsset("GUI/button", texture);
		// Started by hand after the texture is registered, so the tree is built with that asset in
		// place; the step lets it run.
		new GameObject("DeepThought").AddComponent<DeepThoughtBehaviour>();
		EngineHost.Step();
		GUIObject back = GUIObject.Find("Options/back");
		Material material = back.imageData._imageGameObject.renderer.sharedMaterial;
		Assert.Same(texture, material.mainTexture);

		GUIVertexColours colours = new GUIVertexColours(back.monoObject);
		colours.alpha = 0.5f;
		Assert.Equal(0.5f, back.alpha);
		colours.topRight = new Color(1, 1, 1, 0.8f);
		// Changing only the top right corner's alpha to 0.8 changes the alpha the object reports.
		Assert.Equal(0.8f, back.alpha);

		GUIEd_TextStyle style = new GameObject("bebasNeue_24").AddComponent<GUIEd_TextStyle>();
		style.edge = 0.5f;
		style.aascale = 0.1f;
		style.glowx = 2;
		GUITextStyle textStyle = new GUITextStyle(style);
		textStyle.AddMaterial(material);
		textStyle.ConfigureShaders();
		// _Edge.y comes out as edge minus aascale: 0.5 - 0.1 = 0.4.
		Assert.Equal(0.4f, material.GetVector("_Edge").y, 5);
		// _Glow.x is glowx over the texture width: 2 / 256.
		Assert.Equal(2f / 256, material.GetVector("_Glow").x);

		// Two well-formed lines and one that is not; the bad line is reported and skipped.
		File.WriteAllText(Path.Combine(EngineHost.ResourcesDirectory, "button_map.txt"), "play = 10 20 100 50\nnot a rect\nback = 0 0 64 32\n");
		TexturePack pack = new GameObject("GUI/button").AddComponent<TexturePack>();
		pack.map = Resources.Load("button_map") as TextAsset;
		pack.originalSize = new Vector2(512, 256);
		Assert.True(pack.Init());
		// The rectangles match the 256×128 texture scaled against originalSize 512×256, which
		// halves 10 20 100 50 to 5 10 50 25.
		Assert.Equal(new Rect(5, 10, 50, 25), pack.GetRect("play"));
		Assert.Equal(new[] { "play", "back" }, pack.GetNames());
		Assert.Contains("Texture Pack Parse Error", Boot.Output.ToString());
	}

	[Fact]
	public void TopmostObjectGetsTheClickUnlessAParentDockOrModalDockStopsIt()
	{
		Boot.Tree();
		GUIScreenDock stats = Dock("Stats");
		stats.active = true;
		List<string> heard = stats.gameObject.AddComponent<Probe>().heard;
		// Two overlapping 80 by 80 objects under one box: high at zdepth 3 and low at zdepth 2.
		stats.merge("<uiobj name='box'><uiobj name='high' zdepth='3' onpress='Hit'><rect name='bounds' width='80' height='80'/></uiobj>"
			+ "<uiobj name='low' zdepth='2' onpress='Hit'><rect name='bounds' width='80' height='80'/></uiobj></uiobj>");
		GUIObject box = GUIObject.Find("Stats/box");
		GUIObject high = GUIObject.Find("Stats/box/high");

		// Of four clicks, only the first reaches high, the topmost object. The next three are
		// stopped, in turn, by a non-interactive parent, an inactive dock and an active but
		// non-interactive popup dock above.
		Click(high);
		box.interactive = false;
		Click(high);
		box.interactive = true;
		stats.active = false;
		Click(high);
		stats.active = true;
		Dock("popup").active = true;
		Dock("popup").interactive = false;
		Click(high);
		Assert.Equal(new[] { "high" }, heard);

		Dock("popup").active = false;
		Click(high);
		// Once the popup is gone the click reaches high again, and low is never hit.
		Assert.Equal(new[] { "high", "high" }, heard);
	}

	[Fact]
	public void BoundsPlaceObjectsAndLoaderRowsTakeTheirMarkup()
	{
		Boot.Tree();
		GUIObject bar = GUIObject.Find("Game/levelBar");
		bar.bounds.width = 50;
		// PollBounds applies the changed width, which sets both the screen rectangle and the
		// image's scale.
		bar.monoObject.PollBounds();
		Assert.Equal(new Rect(487, 26, 50, 16), bar.screenRect);
		Assert.Equal(new Vector3(50, 16, 1), bar.imageData._imageGameObject.transform.localScale);

		GUIScreenDock dock = Dock("Achievements");
		GUILoader loader = (GUILoader)dock.getChild("AchievementLoader");
		List<Neuron> rows = new List<Neuron>();
		dock.getChildren("uiobj", rows);
		int before = rows.Count;
		// Each LoadUnder adds a new row from the loader's markup, and Root gives the latest row.
		loader.LoadUnder(dock);
		GUIObject first = (GUIObject)loader.Root;
		loader.LoadUnder(dock);
		GUIObject row = (GUIObject)loader.Root;
		rows.Clear();
		dock.getChildren("uiobj", rows);
		Assert.Equal(before + 2, rows.Count);
		Assert.NotSame(first.gameObject, row.gameObject);
		Assert.Same(dock.gameObject.transform, row.gameObject.transform.parent);

		row.getChild("bounds").getChild("yoffset").Number = 42;
		// A y offset of 42 puts the row at -42, because GUI offsets grow downward while the
		// transform's y grows upward.
		Assert.Equal(-42, row.gameObject.transform.localPosition.y);
		row.getChild("CompletedIcon").getChild("image").Text = "AchievementUI/achiunlocked";
		// Setting the image text loads the material named after the image path.
		Assert.Equal("AchievementUI/achiunlocked", ((GUIObject)row.getChild("CompletedIcon")).imageData._imageGameObject.renderer.sharedMaterial.name);
		row.merge("<uiobj name=\"Subs\" active=\"false\"><rect name=\"bounds\" yoffset=\"10\" width=\"502\" height=\"32\"/></uiobj>");
		// A merged element with active set to false leaves the new GameObject inactive.
		Assert.False(row.gameObject.transform.Find("Subs").gameObject.activeSelf);
	}
}
