/*
 * Stats panel that refreshes the player's lifetime totals whenever the flow reports the main menu;
 * its action button follows the leaderboard link on the second press.
 */
using UnityEngine;

public class StatsScreen : MonoBehaviour {
	public GUIEd_Object totalScore;
	public GUIEd_Object totalPickups;
	public GUIEd_Object totalEnemyKills;
	public GUIEd_Object totalPlayTime;
	public string signInIcon;
	public string leaderboardIcon;
	private bool _signedIn = false;

	private void OnLocationChange(string[] args) {
		if (args[0] == "MainMenu") {
			_signedIn = false;
			PlayerDataFacade playerData = Facades<PlayerDataFacade>.Instance;
			// "N0" formats with digit grouping and no decimals, so 12345 becomes "12,345" under an
			// English culture.
			totalScore._object.guiText = playerData.totalxp.ToString("N0");
			totalPickups._object.guiText = playerData.GetCumulativePickupsForAll().ToString("N0");
			totalEnemyKills._object.guiText = playerData.GetCumulativeKillsForAll().ToString("N0");
			totalPlayTime._object.guiText = playerData.GetCumulativeTimeReadable();
		}
	}

	private void Update() {

	}

	private void OnActionButton() {
		// The first press only sets the signed-in flag; the leaderboard link is followed from the
		// second press on, until the next main-menu refresh clears the flag again.
		if (_signedIn) {
			Facades<FlowFacade>.Instance.FollowLink("Leaderboard");
		} else {
			_signedIn = true;
		}
	}
}
