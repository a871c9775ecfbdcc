/*
 * Pause screen built on the options screen: it freezes game time while shown, restores it on
 * close, goes back when the pause key is pressed, and quits to the main menu after the quit popup
 * is confirmed.
 */
using UnityEngine;

public class PauseScreen : OptionsScreen {

	private float _timeScaleAtPause;
	private bool keysEnabled = false;

	protected override void OnScreenActivated() {
		base.OnScreenActivated();
		// The current time scale is saved before it is set to zero, so closing the screen can put
		// it back.
		_timeScaleAtPause = Time.timeScale;
		Time.timeScale = 0;
		keysEnabled = false;
		versionLabel._object.guiText = Bamboo.VERSION;
	}

	protected override void OnScreenDeactivated() {
		base.OnScreenDeactivated();
		// The saved scale is restored only if time is still frozen, so a scale set by other code
		// in the meantime is kept.
		if (Time.timeScale == 0) {
			Time.timeScale = _timeScaleAtPause;
		}
	}

	private void OnLocationChange(string[] args) {
		// Responds only when a "popup" location change comes with a "Yes" answer.
		if (args[0] == "popup" && args[1] == "Yes") {
			LevelLoader.Instance.QuitGameToScreen("MainMenu");
		}
	}

	private void Update() {
		if (Facades<FlowFacade>.Instance == null || Facades<FlowFacade>.Instance.CurrentLocation != "Pause") {
			return;
		}

		if (keysEnabled) {
			if (Keys.pause) {
				Facades<FlowFacade>.Instance.GoBack(string.Empty);
			}
		}
		// Skipping the first frame stops the key press that opened the pause screen from closing
		// it at once.
		keysEnabled = true;
	}

	private void PrivacyLinkClicked(GUIEd_Object clicked) {
		int linkNum = int.Parse(clicked.name.Substring(4));
		string[] links = { "CookiePolicyURL", "TermsAndConditionsURL", "PrivacyPolicyURL" };
		string linkKey = string.Format("Url.{0}", links[linkNum - 1]);
		string url = Facades<LocalisationFacade>.Instance.GetStringOrEmpty(linkKey);
		Application.OpenURL(url);
	}
}
