/*
 * Every test boots, reaches the menu, may adjust the save, starts level 1, and then holds keys for
 * set times. Along the way it checks the level state, the player's state machine and position, the
 * HUD, the result screens and the output log. Times are seconds of engine time, so the lengths of
 * holds and waits decide where the player ends up among the level's ground, block and gap. Only
 * falling into the gap costs lives here, and with the default two hit points two falls end the
 * level. Most tests first wait eight seconds for the intro to finish.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using EState = CharacterStateMachine.EState;

/// <summary>A level played from the menu: loading, the characters, the HUD, pause and results.</summary>
public class LevelTests
{
	static FlowFacade Flow { get { return Facades<FlowFacade>.Instance; } }
	static PlayerDataFacade Data { get { return Facades<PlayerDataFacade>.Instance; } }
	static LevelController Level { get { return LevelController.Instance; } }
	static Character Player { get { return Level.player; } }
	/// <summary>
	/// Reads the state machine's current id as the character's state enum.
	/// </summary>
	static EState State { get { return (EState)Player.sm.currentStateId; } }
	static float X { get { return Player.container.position.x; } }
	static float Y { get { return Player.container.position.y; } }

	/// <summary>Boots to the menu, where setUp may change the save, and plays level 1; played skips the tutorial.</summary>
	static void Play(bool played = true, System.Action setUp = null)
	{
		Boot.Engine();
		Project.Setup();
		Application.LoadLevel("Main");
		Run(0.1f);
		// A recorded play of level 1 is what makes the level skip its tutorial.
		if (played)
			Data.RecordLevelStats(1, 0, 0, 10);
		// Nothing hurts the player: fights are the combat tests' part.
		ResourceLoader.GetPrefabRef("Characters/Character_GRASS").GetComponent<Character>().isAlwaysInvincible = true;
		// setUp runs after invincibility is set and before the menu is left, so it can rewrite the
		// save the level reads.
		if (setUp != null)
			setUp();
		Press(KeyCode.Space);
		// The first Space leaves the Intro for the menu, and the second plays the centred level 1
		// box.
		Press(KeyCode.Space);
	}

	static void Run(float seconds) { EngineHost.Run(seconds); }

	static void Press(KeyCode key) { Hold(key, 1 / 30f); Run(0.5f); }

	static void Hold(KeyCode key, float seconds)
	{
		EngineHost.SetKey(key, true);
		Run(seconds);
		EngineHost.SetKey(key, false);
	}

	static void Click(string path)
	{
		Rect rect = GUIObject.Find(path).screenRect;
		EngineHost.SetMousePosition(new Vector3(rect.x + rect.width / 2, rect.y + rect.height / 2, 0));
		EngineHost.Step();
		EngineHost.SetMouseButton(0, true);
		EngineHost.Step();
		EngineHost.SetMouseButton(0, false);
		Run(0.5f);
	}

	static bool Shown(string path) { return GUIObject.Find(path).isShown; }
	static string Text(string path) { return GUIObject.Find(path).shownText; }
	static int Count(string line) { return Regex.Matches(Boot.Output.ToString(), Regex.Escape(line)).Count; }

	/// <summary>Runs right from the respawn point into the gap and waits for what follows.</summary>
	static void FallOff() { Hold(KeyCode.RightArrow, 1.8f); Run(3); }

	[Fact]
	public void PlayLoadsTheLevelThroughLoadingWithItsSpinnerTurning()
	{
		Play();
		Assert.Equal("Loading", Flow.CurrentLocation);
		float angle = GUIObject.Find("Loading/progressSpinnerCW1").monoObject.imagerot;
		Run(0.5f);
		// The spinner turns clockwise, which lowers its image rotation.
		Assert.True(GUIObject.Find("Loading/progressSpinnerCW1").monoObject.imagerot < angle);
		Run(1.5f);
		Assert.Equal("level1", Application.loadedLevelName);
		Assert.Equal("Game", Flow.CurrentLocation);
		Assert.Equal(LevelController.EState.INTRO, Level.state);
		Assert.Equal(1, Count("[sound] level_intro"));
		Assert.DoesNotContain("Error", Boot.Output.ToString());
	}

	[Fact]
	public void IntroFliesInFasterWhileAttackIsHeldAndThePlayerSpawnsWithTheUpgrades()
	{
		Play(true, () => { Data.lives.Text = "2"; Data.speed.Text = "3"; Data.damage.Text = "1"; });
		Run(2);
		Vector3 start = Camera.main.transform.position;
		// Holding attack hurries the intro along, moving the camera and reaching GAME within the
		// two seconds.
		Hold(KeyCode.Space, 2);
		Assert.NotEqual(start, Camera.main.transform.position);
		Assert.Equal(LevelController.EState.GAME, Level.state);
		Run(1);
		// Lives set to 2 add to the two default hit points, giving 4. That hearts3 shows and
		// hearts4 does not fits heart i showing while i is below the hit points.
		Assert.Equal(4, Player.hitPoints);
		Assert.Equal(10, Player.runSpeed);
		Assert.Equal(1, Player.weaponLevel);
		Assert.True(Shown("Game/hearts3"));
		Assert.False(Shown("Game/hearts4"));
	}

	[Fact]
	public void AFirstGameShowsTheHelpUntilThePlayerHasMovedJumpedAndAttackedAndCostsNoLifeMeanwhile()
	{
		Play(false);
		Run(10);
		// Without a recorded play, the level stays in TUTORIAL on the first help page until the
		// player has moved, jumped and attacked.
		Assert.Equal(LevelController.EState.TUTORIAL, Level.state);
		Assert.True(Shown("Game/help/help1"));
		FallOff();
		// Falling off during the tutorial costs no life.
		Assert.Equal(2, Player.hitPoints);
		Assert.True(Shown("Game/help/help2"));
		Hold(KeyCode.UpArrow, 0.2f);
		Run(1);
		Assert.True(Shown("Game/help/help3"));
		Assert.Equal(LevelController.EState.TUTORIAL, Level.state);
		Hold(KeyCode.Space, 0.2f);
		Assert.Equal(LevelController.EState.GAME, Level.state);
	}

	[Fact]
	public void ThePlayerRunsJumpsDoubleJumpsClimbsAndLandsRollingAfterALongFall()
	{
		Play();
		Run(8);
		Assert.Equal(EState.IDLE, State);
		Hold(KeyCode.LeftArrow, 1);
		Assert.Equal(EState.RUN, State);
		// A second of running left reaches about x = -11.
		Assert.Equal(-11, X, 0.5);
		Run(0.2f);
		Hold(KeyCode.UpArrow, 0.2f);
		Assert.Equal(EState.JUMP, State);
		Run(0.3f);
		Assert.Equal(EState.FALL, State);
		Hold(KeyCode.UpArrow, 0.1f);
		Assert.Equal(EState.DOUBLE_JUMP, State);
		Run(0.25f);
		Assert.True(Y > 4.5f);
		Run(1);
		Assert.Equal(EState.IDLE, State);
		// This short fall lands without the roll sound; the later drop off the block plays it.
		Assert.Equal(0, Count("[sound] pl_roll"));

		// Up the block by the left wall, then off it running.
		EngineHost.SetKey(KeyCode.LeftArrow, true);
		Run(0.5f);
		Hold(KeyCode.UpArrow, 0.1f);
		Run(0.2f);
		Assert.Equal(EState.WALL_CLIMB, State);
		Run(0.5f);
		EngineHost.SetKey(KeyCode.LeftArrow, false);
		// The climb leaves the player standing on top of the block at y = 4.
		Assert.Equal(4, Y, 0.1);
		Hold(KeyCode.RightArrow, 0.8f);
		Assert.Equal(1, Count("[sound] pl_roll"));
	}

	[Fact]
	public void FallingOffCostsALifeAndRespawnsUntilNoneIsLeftThenResultsShowTheLevelAndBackQuitsToTheMenu()
	{
		Play();
		Run(8);
		FallOff();
		// One lost life leaves 1 hit point; the player respawns at x = -4 and hearts1 hides.
		Assert.Equal(1, Player.hitPoints);
		Assert.Equal(-4, X, 0.1);
		Assert.False(Shown("Game/hearts1"));
		Hold(KeyCode.RightArrow, 1.8f);
		Run(0.2f);
		Assert.Equal(LevelController.EState.ENDED, Level.state);
		Hold(KeyCode.P, 1 / 30f);
		// Neither P nor the pause button pauses an ended level; the location stays Game until the
		// results appear a second later.
		HUD.Instance.PauseClicked();
		Assert.Equal("Game", Flow.CurrentLocation);
		Run(1);
		Assert.Equal("Results", Flow.CurrentLocation);
		Assert.Equal("Bamboo Forest", Text("Results/resultsPanel/title"));
		Assert.Equal("0", Text("Results/resultsPanel/enemiesDefeated"));
		Assert.Equal("1", Text("Results/resultsPanel/currLvl"));
		Assert.False(Shown("Results/resultsPanel/bronzeIcon"));
		// The message button is hidden because there are no points to spend and no new medal.
		Assert.False(Shown("Results/bottomBar/messageButton"));

		Click("Results/bottomBar/backButton");
		Assert.Equal("MainMenu", Flow.CurrentLocation);
		// Quitting from results passes through Loading and back into the Main scene.
		Assert.Equal("Loading", Flow.PreviousLocation);
		Assert.Equal("Main", Application.loadedLevelName);
	}

	[Fact]
	public void PointsToSpendOfferTheUpgradeScreenAndReplayRestartsWithoutTheIntro()
	{
		Play(true, () => Data.getChild("levelPointsToSpend").Text = "1");
		Run(8);
		FallOff();
		FallOff();
		Assert.Equal("Upgrade now", Text("Results/bottomBar/messageButtonText"));
		Assert.Equal("1", Text("Results/resultsPanel/pointsToSpendValueText"));

		Click("Results/bottomBar/replay");
		Assert.Equal("Game", Flow.CurrentLocation);
		// Replay starts straight in GAME, without the intro, and with full hit points again.
		Assert.Equal(LevelController.EState.GAME, Level.state);
		Run(1);
		Assert.Equal(2, Player.hitPoints);
		FallOff();
		FallOff();
		// With a point to spend, the message button leads to the upgrade screen.
		Click("Results/bottomBar/messageButton");
		Run(1);
		Assert.Equal("CharacterUpgrade", Flow.CurrentLocation);
	}

	[Fact]
	public void POrTheHudButtonPausesUntilPressedAgainOrResumedAndQuittingAsksFirst()
	{
		Play();
		Run(8);
		Press(KeyCode.P);
		Assert.Equal("Pause", Flow.CurrentLocation);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Facades<GUILayoutFacade>.Instance.GetDock("Game").active);
		Press(KeyCode.Escape);
		Assert.Equal("Game", Flow.CurrentLocation);
		Assert.Equal(1, Time.timeScale);
		Click("Game/pause");
		Assert.Equal("Pause", Flow.CurrentLocation);
		Click("Pause/resume");
		Assert.Equal("Game", Flow.CurrentLocation);

		Press(KeyCode.P);
		Click("Pause/Quit");
		Assert.Equal("popup", Flow.CurrentLocation);
		Assert.Equal("Quit", Text("popup/title"));
		Assert.Equal("Quit the level?", Text("popup/message"));
		Click("popup/No");
		Assert.Equal("Pause", Flow.CurrentLocation);
		Click("Pause/Quit");
		Click("popup/Yes");
		Run(1);
		Assert.Equal("MainMenu", Flow.CurrentLocation);
	}

	[Fact]
	public void ANewMedalOffersTheNextLevelAndLeavingResultsSavesTheGame()
	{
		Play();
		Run(8);
		Character enemy = ResourceLoader.GetPrefabRef("Characters/Character_ENEMY").GetComponent<Character>();
		// Ten deaths of type HIT reported to the level count as ten kills, exactly level 1's
		// Bronze threshold.
		for (int i = 0; i < 10; i++)
			Level.characterDied(enemy, Character.DeathType.HIT);
		FallOff();
		FallOff();
		Assert.Equal("Results", Flow.CurrentLocation);
		// A new medal makes the message button offer the next level instead of upgrades.
		Assert.Equal("Play now", Text("Results/bottomBar/messageButtonText"));
		Run(1.5f);
		Assert.True(Shown("Results/resultsPanel/bronzeIcon"));
		Click("Results/bottomBar/messageButton");
		Assert.Equal("Loading", Flow.CurrentLocation);
		Run(2);
		Assert.Equal("level2", Application.loadedLevelName);

		// Booting again from the save shows the medal was saved when results were left.
		Boot.Engine(true);
		Project.Setup();
		Application.LoadLevel("Main");
		Run(0.1f);
		Assert.Equal(LevelDataFacade.Medal.Bronze, Data.GetMedal(1));
	}

	[Fact]
	public void AJumpNeedsTheGroundTheDoubleJumpComesOnceUntilLandingAndAClimbStopsWhenItsTimeRunsOut()
	{
		Play();
		Run(8);
		// A second press on the frame the rise ends still double-jumps.
		Hold(KeyCode.UpArrow, 0.1f);
		Run(8 / 30f);
		Hold(KeyCode.UpArrow, 0.1f);
		Assert.Equal(EState.DOUBLE_JUMP, State);
		Run(2);

		// Onto the block and against the wall above it, too high to climb over.
		EngineHost.SetKey(KeyCode.LeftArrow, true);
		Run(1.5f);
		Hold(KeyCode.UpArrow, 0.1f);
		Run(1);
		// The first Up takes the player onto the block, where it settles at y = 4.
		Assert.Equal(EState.IDLE, State);
		Assert.Equal(4, Y, 0.1);

		Hold(KeyCode.UpArrow, 0.1f);
		Assert.Equal(EState.WALL_CLIMB, State);
		// The climb lasts about two seconds: the player is still climbing at 1.9 and falling by
		// 2.1.
		Run(1.9f);
		Assert.Equal(EState.WALL_CLIMB, State);
		Run(0.2f);
		Assert.Equal(EState.FALL, State);
		Hold(KeyCode.UpArrow, 0.1f);
		Assert.Equal(EState.DOUBLE_JUMP, State);
		Run(0.5f);
		// The double jump is already used, so another press changes nothing and the fall goes on.
		Hold(KeyCode.UpArrow, 0.1f);
		Assert.Equal(EState.FALL, State);
		Assert.True(Player.container.rigidbody.velocity.y < 0);

		Run(2);
		Assert.Equal(EState.IDLE, State);
		// Landing resets the double jump, and with left still held, Up starts a climb again.
		Assert.False(Player.hasDoubleJumped);
		Hold(KeyCode.UpArrow, 0.1f);
		Assert.Equal(EState.WALL_CLIMB, State);
	}

	[Fact]
	public void DroppingBackFromAClimbUpTheWallLandsOnTheBlock()
	{
		Play();
		Run(8);
		EngineHost.SetKey(KeyCode.LeftArrow, true);
		Run(1.5f);
		Hold(KeyCode.UpArrow, 0.1f);
		Run(1);
		Hold(KeyCode.UpArrow, 0.1f);
		// Climbing past its time limit drops the player back; with the key released, the player
		// lands on the block rather than the ground below.
		Run(2.3f);
		EngineHost.SetKey(KeyCode.LeftArrow, false);
		Run(2);
		Assert.Equal(EState.IDLE, State);
		Assert.Equal(4, Y, 0.1);
	}
}
