/*
 * Drives the menu flow as a player would. The engine boots, the Main scene loads, and key presses
 * and mouse clicks go in through EngineHost. The tests then check FlowFacade's current location,
 * which docks are active, the GUI text shown and lines in the boot output. Start, Press and Click
 * each advance the engine afterwards, so transitions finish before any assert reads them. Count
 * measures side effects such as sounds and opened links by counting literal lines in Boot.Output,
 * and restarts with keepSave show what a save keeps.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class FlowTests
{
	/// <summary>
	/// Records the OnLocationChange arguments its dock receives.
	/// </summary>
	public class Probe : MonoBehaviour
	{
		/// <summary>
		/// Each entry joins the first two arguments with a comma; the overlay test expects the
		/// location left and the link followed, such as MainMenu,Upgrade.
		/// </summary>
		public List<string> heard = new List<string>();

		void OnLocationChange(string[] args)
		{
			heard.Add(args[0] + "," + args[1]);
		}
	}

	/// <summary>
	/// Looked up on every use, so after a second Start in the same test these give the new boot's
	/// instances.
	/// </summary>
	static FlowFacade Flow { get { return Facades<FlowFacade>.Instance; } }
	static PlayerDataFacade Player { get { return Facades<PlayerDataFacade>.Instance; } }

	/// <summary>The game as the player starts it, at the Intro; toMenu skips on to the main menu, keepSave restarts.</summary>
	static void Start(bool toMenu = true, bool keepSave = false)
	{
		Boot.Engine(keepSave);
		Project.Setup();
		Application.LoadLevel("Main");
		// The load takes effect on a step, and two frames pass before the Intro is read or
		// skipped.
		EngineHost.Step();
		EngineHost.Step();
		if (toMenu)
		{
			Press(KeyCode.Space);
		}
	}

	static void Press(KeyCode key)
	{
		EngineHost.SetKey(key, true);
		EngineHost.Step();
		EngineHost.SetKey(key, false);
		// One second of running lets whatever the key started finish before the caller checks it.
		EngineHost.Run(1);
	}

	static GUIObject Ui(string path)
	{
		return GUIObject.Find(path);
	}

	static void Click(string path)
	{
		// Aims at the centre of the object's screen rectangle. The first step registers the hover
		// before the button goes down and up, as in a real click.
		Rect rect = Ui(path).screenRect;
		EngineHost.SetMousePosition(new Vector3(rect.x + rect.width / 2, rect.y + rect.height / 2, 0));
		EngineHost.Step();
		EngineHost.SetMouseButton(0, true);
		EngineHost.Step();
		EngineHost.SetMouseButton(0, false);
		EngineHost.Run(1);
	}

	static bool Active(string dock)
	{
		return Facades<GUILayoutFacade>.Instance.GetDock(dock).active;
	}

	static int Count(string line)
	{
		// Counts non-overlapping occurrences of the literal text in everything logged since boot.
		// Escaping is needed because lines like [sound] contain brackets, which a pattern would
		// read as a character class.
		return Regex.Matches(Boot.Output.ToString(), Regex.Escape(line)).Count;
	}

	static float CarouselX
	{
		// The carousel moves by shifting this container, so its x tells which level box is
		// centred.
		get { return Ui("MainMenu/LevelBoxes").gameObject.transform.position.x; }
	}

	[Fact]
	public void BootShowsTheIntroWithItsMusicSelectSkipsToTheMenuAndMainAgainAddsNothing()
	{
		Start(false);
		Assert.Equal("Intro", Flow.CurrentLocation);
		Assert.True(Ui("Intro/title").isShown);
		// The theme plays once at the Intro and is still counted once after reaching the menu, so
		// moving on does not restart it.
		Assert.Equal(1, Count("[sound] Ninjago_Theme_02"));

		Press(KeyCode.Space);
		Assert.Equal("MainMenu", Flow.CurrentLocation);
		Assert.True(Active("MainMenu"));
		// After the player leaves the Intro, its dock is gone, not just inactive.
		Assert.Null(Facades<GUILayoutFacade>.Instance.GetDock("Intro"));
		Assert.Equal(1, Count("[sound] Ninjago_Theme_02"));

		int buttons = Object.FindObjectsOfType(typeof(Button)).Length;
		// Loading Main again must reuse what already exists: one of each singleton component, the
		// same number of buttons and no error in the log.
		Application.LoadLevel("Main");
		EngineHost.Run(1);
		Assert.Single(Object.FindObjectsOfType(typeof(DeepThoughtBehaviour)));
		Assert.Single(Object.FindObjectsOfType(typeof(LevelLoader)));
		Assert.True(LevelLoader.Instance);
		Assert.Single(Object.FindObjectsOfType(typeof(MainMenu)));
		Assert.Equal(buttons, Object.FindObjectsOfType(typeof(Button)).Length);
		Assert.DoesNotContain("Error", Boot.Output.ToString());
	}

	[Fact]
	public void CarouselMovesWithKeysAndArrowButtonsWrappingBothWays()
	{
		Start();
		// Boxes are 1024 × 0.35 = 358.4 units apart. Pressing left on the first box wraps to the
		// last at -5 × 358.4 = -1792, so there are six boxes; the tolerance of 20 allows for a
		// slide still settling.
		float spacing = 1024 * 0.35f;
		Press(KeyCode.LeftArrow);
		Assert.Equal(-5 * spacing, CarouselX, 20.0);
		Click("MainMenu/rightArrow");
		Assert.Equal(0, CarouselX, 20.0);
		Click("MainMenu/leftArrow");
		Assert.Equal(-5 * spacing, CarouselX, 20.0);
		Press(KeyCode.RightArrow);
		Assert.Equal(0, CarouselX, 20.0);
		// D moves right like the right arrow, from box 0 to box 1 at -358.4.
		Press(KeyCode.D);
		Assert.Equal(-spacing, CarouselX, 20.0);
		// Keys and arrow buttons alike play the navigate sound once per move, five moves in all.
		Assert.Equal(5, Count("[sound] gui_navigate"));
	}

	[Fact]
	public void BoxesShowTheirNameLockOrMedalAndKills()
	{
		Start(false);
		// Written while still at the Intro, so the boxes are built from these stats when Return
		// skips to the menu.
		Player.RecordLevelStats(1, 30, 0, 0);
		Player.RecordLevelStats(2, 13, 0, 0);
		Press(KeyCode.Return);

		Assert.Equal("Bamboo Forest", Ui("MainMenu/LevelBoxes/level1/lvlNameLabel").shownText);
		Assert.True(Ui("MainMenu/LevelBoxes/level1/medals/gold").isShown);
		Assert.False(Ui("MainMenu/LevelBoxes/level1/medals/locked").isShown);
		Assert.True(Ui("MainMenu/LevelBoxes/level1/enemiesTextGold").isShown);
		// With 30 kills, the gold kills panel shows instead of the ordinary one.
		Assert.Equal("30", Ui("MainMenu/LevelBoxes/level1/enemiesTextGold/enemiesKilledLbl").shownText);

		Assert.True(Ui("MainMenu/LevelBoxes/level2/medals/bronze").isShown);
		Assert.Equal("13", Ui("MainMenu/LevelBoxes/level2/enemiesText/enemiesKilledLbl").shownText);
		// Level 2 with 13 kills holds Bronze, and 24 is the kill count its next medal needs.
		Assert.Equal("24", Ui("MainMenu/LevelBoxes/level2/enemiesText/enemiesNeededLbl").shownText);

		// Level 3 is open because level 2 holds a medal, so neither the lock nor a medal shows on
		// it; level 4 stays locked.
		Assert.False(Ui("MainMenu/LevelBoxes/level3/medals/locked").isShown);
		Assert.False(Ui("MainMenu/LevelBoxes/level3/medals/bronze").isShown);
		Assert.True(Ui("MainMenu/LevelBoxes/level4/medals/locked").isShown);
	}

	[Fact]
	public void PlayOnAnUnlockedLevelFollowsPlayAndOnALockedOneDoesNothing()
	{
		Start();
		Press(KeyCode.RightArrow);
		// Level 2 is locked, so Space there leaves the menu as it is, and its play button is
		// inactive.
		Press(KeyCode.Space);
		Assert.Equal("MainMenu", Flow.CurrentLocation);
		Assert.False(Ui("MainMenu/LevelBoxes/level2/playLvlBtn").active);

		Press(KeyCode.LeftArrow);
		Click("MainMenu/LevelBoxes/level1/playLvlBtn");
		Assert.Equal("Loading", Flow.CurrentLocation);
		Assert.Equal(1, Count("[sound] gui_select"));
		// The results screen is told which level starts before the level itself loads.
		Assert.Equal(1, Facades<GUILayoutFacade>.Instance.GetDock("Results").gameObject.GetComponent<ResultsScreen>().currentLevel);
	}

	[Fact]
	public void OptionsShowTheVersionToggleMusicAndSoundsAndOpenThePolicyLinks()
	{
		Start();
		Click("MainMenu/Options");
		Assert.Equal("Options", Flow.CurrentLocation);
		Assert.Equal("v27", Ui("Options/versionLabel").shownText);
		Assert.Equal("Terms of Use", Ui("Options/link2").shownText);
		Assert.False(Ui("Options/musicToggle/noMusicIcon").isShown);

		Click("Options/musicToggle");
		Assert.False(Player.MusicOn);
		Assert.True(Ui("Options/musicToggle/noMusicIcon").isShown);
		Click("Options/sfxToggle");
		// Each toggle flips its setting and shows or hides its icon to match; sfx goes off and
		// then back on.
		Assert.False(Player.SfxOn);
		Assert.True(Ui("Options/sfxToggle/noSfxIcon").isShown);
		Click("Options/sfxToggle");
		Assert.True(Player.SfxOn);
		Assert.False(Ui("Options/sfxToggle/noSfxIcon").isShown);

		Click("Options/link1");
		// Each link logs one open url line, checked by its target page.
		Click("Options/link2");
		Click("Options/link3");
		string output = Boot.Output.ToString();
		Assert.Contains("[open url] http://localhost/cookie-policy.html", output);
		Assert.Contains("[open url] http://localhost/terms.html", output);
		Assert.Contains("[open url] http://localhost/privacy.html", output);
	}

	[Fact]
	public void LeavingOptionsKeepsTheMusicOffOverARestart()
	{
		Start();
		Click("MainMenu/Options");
		Click("Options/musicToggle");
		// No save call is made here; leaving Options through back is what keeps music off after
		// the restart.
		Click("Options/back");

		Start(keepSave: true);
		Assert.False(Player.MusicOn);
		// The count is 0 although the first boot played the theme, so the output starts afresh on
		// each boot, and with music off the Intro plays nothing.
		Assert.Equal(0, Count("[sound] Ninjago_Theme_02"));
	}

	[Fact]
	public void StatsShowTheTotalsAndItsButtonSignsInThenOpensTheLeaderboard()
	{
		Start();
		Player.AddXp(50);
		// Pickups 3 + 4 = 7, kills 12 + 5 = 17, and 61 + 3600 = 3661 seconds, which shows as
		// 1:01:01; the score shows the 50 xp added.
		Player.RecordLevelStats(1, 12, 3, 61);
		Player.RecordLevelStats(2, 5, 4, 3600);
		Click("MainMenu/Stats");
		Assert.Equal("50", Ui("Stats/totalScore").shownText);
		Assert.Equal("7", Ui("Stats/totalPickups").shownText);
		Assert.Equal("17", Ui("Stats/totalEnemyKills").shownText);
		Assert.Equal("1:01:01", Ui("Stats/totalPlayTime").shownText);

		// The first press of the action button stays on Stats; only the second press opens the
		// leaderboard.
		Click("Stats/actionButton");
		Assert.Equal("Stats", Flow.CurrentLocation);
		Click("Stats/actionButton");
		Assert.Equal("Leaderboard", Flow.CurrentLocation);
		Assert.True(Ui("Leaderboard/title").isShown);
	}

	[Fact]
	public void CharacterUpgradeSpendsPointsWithItsAnimationsAndHidesItsButtonsWhenNoneAreLeft()
	{
		Start();
		Player.getChild("levelPointsToSpend").Number = 2;
		// Two points and a damage fill of 3: the first spend fills the bar to 4, and the second is
		// the fifth grade that completes it.
		Player.damage.getChild("fill").Number = 3;
		Click("MainMenu/Upgrade");
		Assert.Equal("2", Ui("CharacterUpgrade/pointsToSpend").shownText);

		Click("CharacterUpgrade/damageBar/upgradeBtn");
		Assert.Equal(1, Count("[sound] gui_spend_point"));
		Assert.Equal("1", Ui("CharacterUpgrade/pointsToSpend").shownText);
		Assert.Equal(4, Player.damage.getChild("fill").Number);
		// With a point still left, the other bars keep their upgrade buttons.
		Assert.True(Ui("CharacterUpgrade/speedBar/upgradeBtn").active);

		// The fifth grade: grade, flash, then the character pictures, and the bar moves up a level.
		Rect rect = Ui("CharacterUpgrade/damageBar/upgradeBtn").screenRect;
		// The press is done by hand, with down and up in one step and without Click's second of
		// running, so the animations can be caught as they start.
		EngineHost.SetMousePosition(new Vector3(rect.x + 1, rect.y + 1, 0));
		EngineHost.SetMouseButton(0, true);
		EngineHost.Step();
		EngineHost.SetMouseButton(0, false);
		Assert.True(Ui("CharacterUpgrade/damageBar/RankBar/Fill4/Fill4_anim").active);
		EngineHost.Run(0.3f);
		Assert.True(Ui("CharacterUpgrade/damageBar/RankBar/FullBarAnim").active);
		Assert.Equal(1, Count("[sound] gui_level_up"));
		// The damage level has not risen yet while the full bar animation plays.
		Assert.Equal(0, Player.damage.Number);
		HashSet<int> pictures = new HashSet<int>();
		// Across 60 frames, each of the four character pictures must animate at some point; they
		// need not animate at the same time.
		for (int frame = 0; frame < 60; frame++)
		{
			EngineHost.Step();
			for (int i = 0; i < 4; i++)
			{
				if (Ui("CharacterUpgrade/characterPics" + i).monoObject.animating)
				{
					pictures.Add(i);
				}
			}
		}
		Assert.Equal(4, pictures.Count);
		// After the animations the damage level is 1, the fill is back to 0 and no points are
		// left, so every upgrade button is hidden.
		Assert.Equal(1, Player.damage.Number);
		Assert.Equal(0, Player.damage.getChild("fill").Number);
		Assert.Equal("0", Ui("CharacterUpgrade/pointsToSpend").shownText);
		Assert.Equal(1, Ui("CharacterUpgrade/damageBar/iconGroup/icon0splash/icon0").alpha);
		Assert.False(Ui("CharacterUpgrade/damageBar/upgradeBtn").active);
		Assert.False(Ui("CharacterUpgrade/speedBar/upgradeBtn").active);
		Assert.False(Ui("CharacterUpgrade/livesBar/upgradeBtn").active);
	}

	[Fact]
	public void BackReturnsToTheMenuFromEachScreen()
	{
		Start();
		foreach (string screen in new[] { "Options", "Stats", "Achievements", "Upgrade" })
		{
			Click("MainMenu/" + screen);
			Assert.NotEqual("MainMenu", Flow.CurrentLocation);
			// Each back button sits under the dock named by the current location, which for
			// Upgrade is CharacterUpgrade.
			Click(Flow.CurrentLocation + "/back");
			Assert.Equal("MainMenu", Flow.CurrentLocation);
			Assert.True(Active("MainMenu"));
		}
		Click("MainMenu/Stats");
		Flow.FollowLink("Leaderboard");
		Click("Leaderboard/back");
		// Back from the leaderboard returns to Stats, where it was opened, not to the menu.
		Assert.Equal("Stats", Flow.CurrentLocation);
		Assert.False(Active("Leaderboard"));

		// Reached from the loading screen (quitting a level to upgrade), Back still leads to the menu.
		Flow.FollowLink("Back");
		Flow.FollowLink("Play");
		Flow.FollowLink("CharacterUpgrade");
		Click("CharacterUpgrade/back");
		Assert.Equal("MainMenu", Flow.CurrentLocation);
	}

	[Fact]
	public void AnUnknownLinkWarnsAndChangesNothing()
	{
		Start();
		Flow.FollowLink("Nowhere");
		// The warning names both the link and the location it was tried from.
		Assert.Contains("Warning: FlowFacade: no link 'Nowhere' from 'MainMenu'", Boot.Output.ToString());
		Assert.Equal("MainMenu", Flow.CurrentLocation);
		Assert.True(Active("MainMenu"));
	}

	[Fact]
	public void GoingBackFromAnOverlayKeepsTheDockBelowAndTellsItWhereFromAndWhy()
	{
		Start();
		// Added before the screen opens, so the probe hears the first arrival as well as the
		// return.
		Probe probe = Facades<GUILayoutFacade>.Instance.GetDock("CharacterUpgrade").gameObject.AddComponent<Probe>();
		Click("MainMenu/Upgrade");
		Flow.FollowLink("Spend Point Dialog");
		Assert.Equal("popup", Flow.CurrentLocation);
		Assert.Equal("CharacterUpgrade", Flow.PreviousLocation);
		Assert.True(Active("popup"));
		// The popup is an overlay: the dock below it stays active while it shows.
		Assert.True(Active("CharacterUpgrade"));
		Assert.Equal(1, Count("[sound] message_popup"));

		Click("popup/No");
		Assert.Equal("CharacterUpgrade", Flow.CurrentLocation);
		Assert.False(Active("popup"));
		Assert.True(Active("CharacterUpgrade"));
		// Each arrival reports where it came from and which link led there.
		Assert.Equal(new[] { "MainMenu,Upgrade", "popup,No" }, probe.heard);
		// The activation line appears only once, so returning from the popup does not count as
		// activating the screen again.
		Assert.Equal(1, Count("Character Upgrade Screen Activated"));
	}

	[Fact]
	public void SoundsAreSilentWhileSfxIsOffAndMusicComesBackWithMusicOn()
	{
		Start();
		Player.SfxOn = false;
		Press(KeyCode.LeftArrow);
		Assert.Equal(0, Count("[sound] gui_navigate"));
		Player.SfxOn = true;
		Press(KeyCode.LeftArrow);
		Assert.Equal(1, Count("[sound] gui_navigate"));

		Player.MusicOn = false;
		// A step lets the changed setting be picked up before the next screen opens.
		EngineHost.Step();
		Click("MainMenu/Upgrade");
		Assert.Equal(1, Count("[sound] Ninjago_Theme_02"));
		Player.MusicOn = true;
		EngineHost.Step();
		// Turning music back on starts the theme again, which makes the second play counted since
		// boot.
		Assert.Equal(2, Count("[sound] Ninjago_Theme_02"));
	}
}
