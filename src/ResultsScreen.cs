/*
 * Results screen shown after a level. On activation it fills in the stats, the medal, the XP bar
 * and a context button, then slides its panels in from off screen. Update eases the panels for 0.6
 * seconds and pulses the button text. Medal changes are detected by comparing the medal the level
 * started with against the stored medal. Deactivation tears the screen down and saves the game,
 * unless a replay is in progress.
 */
using UnityEngine;
using System.Collections;

public class ResultsScreen : MonoBehaviour {
	private const float MESSAGE_BUTTON_TEXT_MIN_ALPHA = 0.6f;
	private const float MESSAGE_BUTTON_TEXT_MAX_ALPHA = 1f;
	private const float MESSAGE_BUTTON_PULSES_PER_SECOND = 2f;
	/// <summary>
	/// Full width of the XP bar in GUI bounds units.
	/// </summary>
	private const float XPBARWIDTH = .6818182f;
	private const float TRANSITION_TIME = .6f;

	/// <summary>
	/// Off-screen start positions, recomputed in StartTransition so they follow the current screen
	/// size.
	/// </summary>
	private Vector3 OFFSCREEN_BAR;
	private Vector3 OFFSCREEN_RESULTS;

	private float _transitionTime;
	private bool _transitioning = false;
	private bool isRestarting = false;
	private LevelDataFacade.Medal medal;

	public GUIEd_Object[] levelImages;
	public GUIEd_Object bottomBar;
	public GUIEd_Object resultsPanel;
	public GUIEd_Object title;
	public GUIEd_Object elementsCollected;
	public GUIEd_Object xpBar;
	public GUIEd_Object currLvl;
	public GUIEd_Object nextLvl;
	public GUIEd_Object enemiesDefeated;
	public GUIEd_Object pointsEarned;
	public GUIEd_Object levelUnlockedText;
	public GUIEd_Object pointsToSpendText;
	public GUIEd_Object pointsToSpendValueText;
	public GUIEd_Object messageButtonText;
	public GUIEd_Object messageButton;
	public GUIEd_Object bronzeIcon;
	public GUIEd_Object silverIcon;
	public GUIEd_Object goldIcon;
	public GUIEd_Object newMedalEffect;
	public int currentLevel = 1;

	private void OnScreenActivated() {
		currentLevel = LevelLoader.Instance.loadedLevelNumber;

		bottomBar._object.gameObject.transform.position = Vector3.zero;
		resultsPanel._object.gameObject.transform.position = Vector3.zero;
		PlayerDataFacade playerData = Facades<PlayerDataFacade>.Instance;
		title._object.guiText = Facades<LevelDataFacade>.Instance.GetLevelName(currentLevel);
		elementsCollected._object.guiText = (LevelController.Instance.numElementsCollected).ToString();
		enemiesDefeated._object.guiText = (LevelController.Instance.numEnemiesKilled).ToString("N0");
		pointsEarned._object.guiText = (LevelController.Instance.levelPointsEarned).ToString();
		newMedalEffect._object.visible = false;
		medal = playerData.GetMedal(currentLevel);

		if (earnedNewMedal) {
			bronzeIcon._object.visible = goldIcon._object.visible = silverIcon._object.visible = false;
			// When a new medal is earned, the icons stay hidden and the matching one is revealed
			// with an animation 1.5 seconds later.
			Invoke("NewMedalAnim", 1.5f);
		} else {
			bronzeIcon._object.visible = medal == LevelDataFacade.Medal.Bronze;
			silverIcon._object.visible = medal == LevelDataFacade.Medal.Silver;
			goldIcon._object.visible = medal == LevelDataFacade.Medal.Gold;
		}

		// Priority for the button: a newly unlocked level offers "play now"; otherwise unspent
		// points offer "upgrade now"; with neither, the button is hidden.
		if (unlockedNextLevel) {
			newLevelVisible = true;
			pointsToSpendVisible = false;
			messageButton._object.active = messageButtonText._object.visible = true;
			messageButtonText._object.guiText = Facades<LocalisationFacade>.Instance.GetString("ResultsScreen.playNow");
		} else if (playerData.levelPointsToSpend > 0) {
			newLevelVisible = false;
			pointsToSpendVisible = true;
			pointsToSpendValueText._object.guiText = playerData.levelPointsToSpend.ToString();
			messageButton._object.active = messageButtonText._object.visible = true;
			messageButtonText._object.guiText = Facades<LocalisationFacade>.Instance.GetString("ResultsScreen.upgradeNow");
		} else {
			newLevelVisible = false;
			pointsToSpendVisible = false;
			messageButton._object.active = messageButtonText._object.visible = false;
		}

		currLvl._object.guiText = playerData.level.ToString();
		nextLvl._object.guiText = (playerData.level + 1).ToString();
		// The bar fills in proportion to progress through the current level: xp 50 with a delta of
		// 200 gives 0.25 of 0.682, about 0.17; Mathf.Lerp clamps the ratio to 0..1.
		xpBar._object.bounds.width = Mathf.Lerp(0f, XPBARWIDTH, (float)playerData.xp / playerData.currentLevelXpDelta);
		//should be after the bounds have changed
		xpBar.PollBounds();
		StartTransition();

		for (int i = 0; i < levelImages.Length; i++) {
			// Shows only the image for the current level, using index level - 1.
			levelImages[i]._object.visible = i == currentLevel - 1;
		}

		Invoke("PlayButtonFlashAnim", 0.7f);
	}

	private void PlayButtonFlashAnim() {
		messageButtonText.OnPlayAnimation();
	}

	void NewMedalAnim() {
		switch (medal) {
		case LevelDataFacade.Medal.Bronze:
			bronzeIcon._object.visible = true;
			bronzeIcon.OnPlayAnimation();
			break;
		case LevelDataFacade.Medal.Silver:
			silverIcon._object.visible = true;
			silverIcon.OnPlayAnimation();
			break;
		case LevelDataFacade.Medal.Gold:
			goldIcon._object.visible = true;
			goldIcon.OnPlayAnimation();
			break;
		}
		newMedalEffect._object.visible = true;
		newMedalEffect.OnPlayAnimation();
	}

	private void OnScreenDeactivated() {
		messageButtonText.OnStopAnimation();
		// A restart skips teardown and saving.
		if (isRestarting) {
			return;
		}

		//teardown
		bottomBar._object.gameObject.transform.position = Vector3.zero;
		resultsPanel._object.gameObject.transform.position = Vector3.zero;
		_transitioning = false;
		Time.timeScale = 1;

		// The save runs only when the flow facade is missing or the previous location reported is
		// "Results".
		if (Facades<FlowFacade>.Instance == null || Facades<FlowFacade>.Instance.PreviousLocation == "Results") {
			StartCoroutine(SaveGame());
		}
	}

	private IEnumerator SaveGame() {
		yield return new WaitForEndOfFrame();
		// wait until after all on-destroy scripts have run

		Facades<NinjagoUserAccountFacade>.Instance.SaveGame();
	}

	private void StartTransition() {
		OFFSCREEN_BAR = new Vector3(0, -Screen.height / 2f, 0);
		OFFSCREEN_RESULTS = new Vector3(0, Screen.height * 0.9f, 0);
		_transitionTime = Time.time;
		_transitioning = true;
		bottomBar._object.gameObject.transform.position = OFFSCREEN_BAR;
		resultsPanel._object.gameObject.transform.position = OFFSCREEN_RESULTS;
	}

	private void EndTransition() {
		_transitioning = false;
		bottomBar._object.gameObject.transform.position = Vector3.zero;
		resultsPanel._object.gameObject.transform.position = Vector3.zero;
	}

	private void Update() {
		if (Facades<FlowFacade>.Instance == null || Facades<FlowFacade>.Instance.CurrentLocation != "Results") {
			return;
		}

		if (messageButtonText._object.visible) {
			// Alpha follows |sin(2πt)|, which peaks twice a second, and moves between 0.6 and 1.
			messageButtonText._object.alphaInShader = Mathf.Lerp(MESSAGE_BUTTON_TEXT_MIN_ALPHA, MESSAGE_BUTTON_TEXT_MAX_ALPHA, Mathf.Abs(Mathf.Sin(MESSAGE_BUTTON_PULSES_PER_SECOND * Time.time * Mathf.PI)));
		}

		if (!_transitioning) {
			return;
		}
		// Linear progress through the transition; values above 1 snap the panels home and end it.
		float t = (Time.time - _transitionTime) / TRANSITION_TIME;
		if (t > 1) {
			EndTransition();
		} else {
			// Cosine ease-in-out: t = 0.25 gives cos(-0.75π)*0.5+0.5 ≈ 0.15, and t = 0.5 gives
			// 0.5.
			t = Mathf.Cos(Mathf.Lerp(-Mathf.PI, 0, t)) * .5f + .5f;
			bottomBar._object.gameObject.transform.position = Vector3.Lerp(OFFSCREEN_BAR, Vector3.zero, t);
			resultsPanel._object.gameObject.transform.position = Vector3.Lerp(OFFSCREEN_RESULTS, Vector3.zero, t);
		}
	}

	private bool earnedNewMedal {
		get {
			return LevelController.Instance.medalAtStart != medal;
		}
	}

	private bool unlockedNextLevel {
		get {
			// A next level counts as unlocked only when the level began without a medal (Locked),
			// a medal was earned, and the level is not level 6.
			return earnedNewMedal && LevelController.Instance.medalAtStart == LevelDataFacade.Medal.Locked && currentLevel != 6;
		}
	}

	private bool pointsToSpendVisible {
		set {
			pointsToSpendText._object.visible = pointsToSpendValueText._object.visible = value;
		}
	}

	private bool newLevelVisible {
		set {
			levelUnlockedText._object.visible = value;
		}
	}

	private void Replay() {
		// Set before restarting, so the deactivation that follows skips teardown and saving.
		isRestarting = true;
		Facades<FlowFacade>.Instance.FollowLink("Replay");
		LevelLoader.Instance.levelToLoad = currentLevel;
		LevelLoader.Instance.Restart();
	}

	private void MessageButtonClicked() {
		if (unlockedNextLevel) {
			Facades<AudioFacade>.Instance.StopMusic(0.1f);
			LevelLoader.Instance.levelToLoad = currentLevel + 1;
			Facades<FlowFacade>.Instance.FollowLink("Next Level");
		} else {
			LevelLoader.Instance.QuitGameToScreen("CharacterUpgrade");
		}
	}

	private void BackClicked() {
		LevelLoader.Instance.QuitGameToScreen("MainMenu");
	}
}
