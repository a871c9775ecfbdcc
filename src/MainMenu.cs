/*
 * Runs the level-select carousel. Changing the selection, whether by arrow clicks or keys, sets a
 * target x for the shared box container. Each frame, Update eases the container towards that
 * target and calls UpdateBoxes, which scales each card and pushes it back in z according to its
 * distance from the screen centre. The container position and the selected level are saved on
 * deactivation and restored on the next activation.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	private const int FIRST_LEVEL = 1;
	private const int LAST_LEVEL = 6;
	private const int SWIPE_DECELERATION = 200;
	private const int SWIPE_VEL_CUTOFF = 10;
	private const int MAX_SWIPE_VEL = 100;
	private const int SWIPE_DAMP_VEL = 20;
	private const float Z_SPACING = 10f;
	private const float MAX_SCALE = 1;
	private const float MIN_SCALE = .6f;
	private const float EASE_TIME_FAST = .1f;
	private const float EASE_TIME_SLOW = .3f;
	private const float ARROW_SCALE_TIME = 0.03f;
	private const float ARROW_OVER_SCALE = 1.2f;

	/// <summary>
	/// The left arrow uses a negative x scale, so it is drawn as a mirrored copy of the right
	/// arrow.
	/// </summary>
	private static Vector3 LEFT_ARROW_OUT_SCALE = new Vector3(-1, 1, 1);
	private static Vector3 RIGHT_ARROW_OUT_SCALE = Vector3.one;
	private static Vector3 LEFT_ARROW_OVER_SCALE = new Vector3(-ARROW_OVER_SCALE, ARROW_OVER_SCALE, 1);
	private static Vector3 RIGHT_ARROW_OVER_SCALE = new Vector3(ARROW_OVER_SCALE, ARROW_OVER_SCALE, 1);

	public LevelBox[] boxes;
	private bool keysEnabled = false;

	private GUIObject boxContainer;
	private int _selectedLevelSave = FIRST_LEVEL;
	private int _selectedLevel = FIRST_LEVEL;
	private GUIObject _leftArrow;
	private GUIObject _rightArrow;
	private Transform _leftArrowIcon;
	private Transform _rightArrowIcon;

	private Vector3 targetLeftArrowScale = LEFT_ARROW_OUT_SCALE;
	private Vector3 targetRightArrowScale = RIGHT_ARROW_OUT_SCALE;

	private Vector3 boxContainerTarget = Vector3.zero;
	private Vector3 boxContainerVel = Vector3.zero;
	private Vector3 leftArrowScaleVel;
	private Vector3 rightArrowScaleVel;
	private Vector3 boxContainerTargetSave = Vector3.zero;
	[HideInInspector]
	public float prevMouseX;
	[HideInInspector]
	public float swipeVel = 0;

	private float timeActivated;
	/// <summary>
	/// Easing time for the container; wrapping around the ends of the list switches it to the
	/// slower value.
	/// </summary>
	private float easeTime = EASE_TIME_FAST;

	private void OnScreenActivated() {
		timeActivated = Time.time;
		boxContainer = GUIObject.Find("LevelBoxes");
		boxContainer.gameObject.transform.position = Vector3.zero;
		for (int i = 0; i < boxes.Length; i++) {
			// Cards are numbered from 1, matching FIRST_LEVEL and the index arithmetic in
			// currentBox.
			boxes[i].Initialise(1 + i);
		}

		_leftArrow = GUIObject.Find("leftArrow");
		_rightArrow = GUIObject.Find("rightArrow");
		_leftArrowIcon = _leftArrow.gameObject.transform.FindChild("icon/image anchor");
		_rightArrowIcon = _rightArrow.gameObject.transform.FindChild("icon/image anchor");

		boxContainerTarget = boxContainerTargetSave;
		boxContainer.gameObject.transform.position = boxContainerTarget;
		// Every card is made non-interactive here; the selectedLevel setter below then re-enables
		// only the current card.
		foreach (LevelBox box in boxes) {
			box.guiObject.interactive = false;
		}

		selectedLevel = _selectedLevelSave;
		// Cleared here and set at the end of Update, so keys are read from the second frame after
		// activation onwards.
		keysEnabled = false;
		Facades<AudioFacade>.Instance.StartMusic("Ninjago_Theme_02", 0.1f);
		Time.timeScale = 1;
		Facades<GUILayoutFacade>.Instance.RemoveScreenDock("Intro");
		// Applied once straight away, so the cards are scaled correctly even if the container is
		// already at its target and Update does not move it.
		UpdateBoxes();
	}

	private void OnScreenDeactivated() {
		boxContainerTargetSave = boxContainerTarget;
		_selectedLevelSave = selectedLevel;
	}

	/// <summary>
	/// Chooses the card whose target offset is nearest the container's x; on a tie the earlier card
	/// is kept because equal distances are skipped.
	/// </summary>
	private LevelBox nearestLevelBox {
		get {
			LevelBox closest = null;
			foreach (LevelBox box in boxes) {
				if (closest) {
					if (Mathf.Abs(box.targetX - boxContainer.gameObject.transform.position.x) >= Mathf.Abs(closest.targetX - boxContainer.gameObject.transform.position.x)) {
						continue;
					}
				}
				closest = box;
			}
			return closest;
		}
	}

	// Update is called once per frame
	private void Update() {
		if (Facades<FlowFacade>.Instance == null || Facades<FlowFacade>.Instance.CurrentLocation != "MainMenu") {
			return;
		}

		// The container is eased only while it is more than 0.1 units from its target, and card
		// scales are recomputed only while it moves.
		if (Mathf.Abs(boxContainer.gameObject.transform.position.x - boxContainerTarget.x) > 0.1f) {
			boxContainer.gameObject.transform.position = Vector3.SmoothDamp(boxContainer.gameObject.transform.position, boxContainerTarget, ref boxContainerVel, easeTime);
			UpdateBoxes();
		}

		if (keysEnabled) {
			if (Keys.select_left) {
				Facades<AudioFacade>.Instance.PlaySound("gui_navigate");
				selectedLevel--;
			}
			if (Keys.select_right) {
				Facades<AudioFacade>.Instance.PlaySound("gui_navigate");
				selectedLevel++;
			}
			if (Keys.select) {
				currentBox.PlayReleased();
			}
		}
		keysEnabled = true;

		// maxSpeed is set to 999 so that the 0.03-second arrow hover scaling is not capped by
		// speed.
		_leftArrowIcon.localScale = Vector3.SmoothDamp(_leftArrowIcon.localScale, targetLeftArrowScale, ref leftArrowScaleVel, ARROW_SCALE_TIME, 999f, Time.deltaTime);
		_rightArrowIcon.localScale = Vector3.SmoothDamp(_rightArrowIcon.localScale, targetRightArrowScale, ref rightArrowScaleVel, ARROW_SCALE_TIME, 999f, Time.deltaTime);
	}

	private void UpdateBoxes() {
		foreach (LevelBox box in boxes) {
			float centreDist = Mathf.Abs(box.guiObject.gameObject.transform.position.x);
			// Cards shrink from 1 at the centre to 0.6 at half a spacing away: with spacing 350, a
			// card at x = 87.5 gives 2*87.5/350 = 0.5 and a scale of 0.8.
			float scale = Mathf.Lerp(MAX_SCALE, MIN_SCALE, Mathf.Clamp01(2 * centreDist / box.spacing));
			// Farther cards move back in z by one unit for every 10 units of horizontal distance.
			float zValue = centreDist / Z_SPACING;
			if (selectedLevel != box.levelNumber) {
				// A card that is not selected and has already shrunk to the minimum stays there
				// while the container passes over it.
				if (box.guiObject.gameObject.transform.localScale.x == MIN_SCALE) {
					scale = MIN_SCALE;
				}
			}
			box.guiObject.gameObject.transform.localScale = Vector3.one * scale;
			// The card keeps its local x, its y is set to 0, and its z is replaced.
			box.guiObject.gameObject.transform.localPosition = Vector3.right * box.guiObject.gameObject.transform.localPosition.x + Vector3.forward * zValue;
		}
	}

	private void LeftOver() {
		targetLeftArrowScale = LEFT_ARROW_OVER_SCALE;
	}

	private void LeftOut() {
		targetLeftArrowScale = LEFT_ARROW_OUT_SCALE;
	}

	private void LeftClicked() {
		Facades<AudioFacade>.Instance.PlaySound("gui_navigate");
		selectedLevel--;
	}

	private void LeftDown() {

	}

	private void RightOver() {
		targetRightArrowScale = RIGHT_ARROW_OVER_SCALE;
	}

	private void RightOut() {
		targetRightArrowScale = RIGHT_ARROW_OUT_SCALE;
	}

	private void RightClicked() {
		Facades<AudioFacade>.Instance.PlaySound("gui_navigate");
		selectedLevel++;
	}

	private void RightDown() {

	}

	private int selectedLevel {
		get {
			return _selectedLevel;
		}
		set {
			// The old card is switched off before _selectedLevel changes, because currentBox reads
			// that field.
			if (_selectedLevel != value) {
				currentBox.guiObject.interactive = false;
				currentBox.playButtonActive = false;
			}

			_selectedLevel = value;
			easeTime = EASE_TIME_FAST;
			// The selection wraps around: stepping left from 1 gives 6 and stepping right from 6
			// gives 1, and both use the slow ease because the container crosses the whole row.
			if (_selectedLevel < FIRST_LEVEL) {
				_selectedLevel = LAST_LEVEL;
				easeTime = EASE_TIME_SLOW;
			}
			if (_selectedLevel > LAST_LEVEL) {
				_selectedLevel = FIRST_LEVEL;
				easeTime = EASE_TIME_SLOW;
			}
			// The card's target offset brings it to the screen centre.
			boxContainerTarget = new Vector3(currentBox.targetX, 0, 0);
			currentBox.playButtonActive = true;
			currentBox.guiObject.interactive = true;
		}
	}

	private LevelBox currentBox {
		get {
			// Maps level numbers 1 to 6 onto array indices 0 to 5.
			return boxes[_selectedLevel - 1];
		}
	}
}
