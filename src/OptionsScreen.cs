/*
 * Options screen that syncs the music and sound-effect icons with the player settings, fills the
 * legal link labels and the version text, and saves the game when it closes. PauseScreen extends
 * it.
 */
using UnityEngine;

public class OptionsScreen : MonoBehaviour {

	public GUIEd_Object versionLabel;
	public GUIEd_Object noMusicIcon;
	public GUIEd_Object noSfxIcon;
	private bool _showing = false;
	public GUIEd_Object link1;
	public GUIEd_Object link2;
	public GUIEd_Object link3;

	protected virtual void OnScreenActivated() {
		// Each toggle runs twice, so the setting ends where it started while the icon visibility
		// is refreshed to match it.
		OnMusicToggle();
		OnMusicToggle();
		OnSfxToggle();
		OnSfxToggle();

		link1._object.guiText = Facades<LocalisationFacade>.Instance.GetStringOrEmpty("PauseScreen.CookiePolicy");
		link2._object.guiText = Facades<LocalisationFacade>.Instance.GetStringOrEmpty("PauseScreen.TermsOfUse");
		link3._object.guiText = Facades<LocalisationFacade>.Instance.GetStringOrEmpty("PauseScreen.PrivacyPolicy");

		// Lets deactivation save only after an activation, and only once per activation.
		_showing = true;

		versionLabel._object.guiText = Bamboo.VERSION;
	}

	protected virtual void OnScreenDeactivated() {
		if (_showing) {
			Facades<NinjagoUserAccountFacade>.Instance.SaveGame();
			_showing = false;
		}
	}

	private void OnMusicToggle() {
		PlayerDataFacade playerData = Facades<PlayerDataFacade>.Instance;
		playerData.MusicOn = !playerData.MusicOn;
		noMusicIcon._object.visible = !playerData.MusicOn;
	}

	private void OnSfxToggle() {
		PlayerDataFacade playerData = Facades<PlayerDataFacade>.Instance;
		playerData.SfxOn = !playerData.SfxOn;
		noSfxIcon._object.visible = !playerData.SfxOn;
	}

	private void PrivacyLinkClicked(GUIEd_Object clicked) {
		// The link number comes after the first four characters of the object name: "link2" gives
		// 2, which selects "TermsAndConditionsURL" and the key "Url.TermsAndConditionsURL".
		int linkNum = int.Parse(clicked.name.Substring(4));
		string[] links = { "CookiePolicyURL", "TermsAndConditionsURL", "PrivacyPolicyURL" };
		string linkKey = string.Format("Url.{0}", links[linkNum - 1]);
		string url = Facades<LocalisationFacade>.Instance.GetStringOrEmpty(linkKey);
		Application.OpenURL(url);
	}
}
