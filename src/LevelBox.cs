/*
 * Drives one level card in the main-menu carousel: it places the card, shows the best medal and
 * the kill counts for its level, and starts the level when its play button is released. Child GUI
 * objects are looked up once on the first Initialise and reused afterwards. MainMenu calls
 * Initialise each time the menu appears, moves the shared container towards targetX, and toggles
 * playButtonActive and interactivity as the selection changes.
 */
using UnityEngine;

public class LevelBox : MonoBehaviour {

	[HideInInspector]
	public float spacing;
	private int _levelNumber;
	public GUIObject guiObject;
	private float _targetX;
	private Vector3 playPressPos;
	private GUIObject _locked;
	private GUIObject _bronze;
	private GUIObject _silver;
	private GUIObject _gold;
	private GUIObject _enemiesKilledLbl;
	private GUIObject _enemiesKilledLbl_Gold;
	private GUIObject _enemiesNeededLbl;
	private GUIObject _enemiesTextGold;
	private GUIObject _enemiesText;
	private GUIObject _lvlNameLabel;
	private bool hasInited = false;

	public int levelNumber {
		get {
			return _levelNumber;
		}
	}

	public float targetX {
		get {
			return _targetX;
		}
	}

	private bool _playButtonActive = false;

	/// <summary>
	/// Resets the card's scale and position before placing it, so repeated calls do not add up the
	/// translation.
	/// </summary>
	public void Initialise(int levelNumber) {

		if (!hasInited) {
			Init(levelNumber);

			hasInited = true;
		}

		guiObject.gameObject.transform.localScale = Vector3.one;
		guiObject.gameObject.transform.position = Vector3.zero;
		playButtonActive = false;
		LevelDataFacade.Medal best = Facades<PlayerDataFacade>.Instance.GetMedal(levelNumber);
		// A level that is marked Locked but reported as unlocked is shown with no medal instead of
		// the lock icon.
		if (best == LevelDataFacade.Medal.Locked && Facades<PlayerDataFacade>.Instance.IsLevelUnlocked(levelNumber)) {
			best = LevelDataFacade.Medal.None;
		}

		_locked.active = best == LevelDataFacade.Medal.Locked;
		_bronze.active = best == LevelDataFacade.Medal.Bronze;
		_silver.active = best == LevelDataFacade.Medal.Silver;
		_gold.active = best == LevelDataFacade.Medal.Gold;


		//show all enemy labels
		_enemiesTextGold.active = _enemiesNeededLbl.active = _enemiesKilledLbl.active =  _enemiesText.active = _enemiesKilledLbl_Gold.active = _enemiesKilledLbl_Gold.visible = _enemiesTextGold.visible = _enemiesKilledLbl.visible = _enemiesKilledLbl.visible = _enemiesText.visible = _enemiesNeededLbl.visible = true;

		//set label
		_enemiesKilledLbl.guiText = (Facades<PlayerDataFacade>.Instance.GetCumulativeKillsForWorld(levelNumber)).ToString();
		// The gold and normal variants get the same kill count; the lines below choose which
		// variant is visible.
		_enemiesKilledLbl_Gold.guiText = (Facades<PlayerDataFacade>.Instance.GetCumulativeKillsForWorld(levelNumber)).ToString();
		_enemiesNeededLbl.guiText = (Facades<PlayerDataFacade>.Instance.GetKillsRequiredByNextMedal(levelNumber)).ToString();

		//conditions
		//if medal == gold, show the gold label
		_enemiesTextGold.active = _enemiesTextGold.visible = best == LevelDataFacade.Medal.Gold;
		_enemiesKilledLbl_Gold.active = _enemiesKilledLbl_Gold.visible = best == LevelDataFacade.Medal.Gold;

		//otherwise show the normal label
		_enemiesText.active = _enemiesText.visible = best != LevelDataFacade.Medal.Gold;
		_enemiesNeededLbl.active = _enemiesNeededLbl.visible = _enemiesKilledLbl.active = _enemiesKilledLbl.visible = best != LevelDataFacade.Medal.Gold;

		// Cards sit one spacing apart from the origin: with spacing 350, level 3 is placed at x =
		// 700.
		guiObject.gameObject.transform.Translate((levelNumber - 1) * spacing, 0, 0);
	}

	private void Init(int levelNumber) {
		_levelNumber = levelNumber;
		// Spacing is 35% of the screen width, so with a 1000-pixel screen the cards are 350 units
		// apart.
		spacing = Screen.width * 0.35f;
		// Container offset that brings this card to x = 0; level 3 with spacing 350 gives -700,
		// which cancels its +700 placement.
		_targetX = (1 - levelNumber) * spacing;

		getChild("lvlNameLabel").guiText = Facades<LevelDataFacade>.Instance.GetLevelStringIDRel(levelNumber);

		guiObject = transform.GetComponent<GUIEd_Object>()._object;
		//get each medal mc
		_locked = getChild("medals/locked");
		_bronze = getChild("medals/bronze");
		_silver = getChild("medals/silver");
		_gold = getChild("medals/gold");

		//get enemies killed label
		_enemiesTextGold = getChild("enemiesTextGold");
		_enemiesText = getChild("enemiesText");
		_enemiesKilledLbl = getChild("enemiesText/enemiesKilledLbl");
		_enemiesKilledLbl_Gold = getChild("enemiesTextGold/enemiesKilledLbl");
		_enemiesNeededLbl = getChild("enemiesText/enemiesNeededLbl");
	}

	/// <summary>
	/// Resolves a child by appending the relative path to this object's GUI editor path.
	/// </summary>
	public GUIObject getChild(string path) {
		return GUIObject.Find(transform.GetComponent<GUIEd_Object>().path + "/" + path);
	}

	public void PlayPressed() {
		playPressPos = Input.mousePosition;
	}

	/// <summary>
	/// Starts the level only when the button is active, the flow is on the main menu, and the level
	/// is unlocked or the cheat flag is set.
	/// </summary>
	public void PlayReleased() {
		if (!playButtonActive) {
			return;
		}

		if (Facades<FlowFacade>.Instance == null || Facades<FlowFacade>.Instance.CurrentLocation != "MainMenu") {
			return;
		}

		if (!Facades<PlayerDataFacade>.Instance.IsLevelUnlocked(_levelNumber) && !Keys.cheat) {
			return;
		}
		LevelLoader.Instance.levelToLoad = _levelNumber;
		GUIScreenDock dockResults = Facades<GUILayoutFacade>.Instance.GetDock("Results");
		// The results screen is given the level number before the flow moves on.
		dockResults.gameObject.GetComponent<ResultsScreen>().currentLevel = _levelNumber;
		Facades<FlowFacade>.Instance.FollowLink("Play");
		Facades<AudioFacade>.Instance.PlaySound("gui_select");
		Facades<AudioFacade>.Instance.StopMusic(0.1f);
	}

	public bool playButtonActive {
		get {
			return _playButtonActive;
		}
		set {
			_playButtonActive = value;
			// The button itself is shown only when the card is active and its level is unlocked;
			// the stored flag still keeps the requested value.
			getChild("playLvlBtn").active = value && Facades<PlayerDataFacade>.Instance.IsLevelUnlocked(_levelNumber);
		}
	}
}
