/*
 * Fills the popup's title and message from the inspector-configured entry whose name matches the
 * second argument of a location change.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup : MonoBehaviour {

	public GUIEd_Object message;
	public GUIEd_Object title;
	public List<PopupConfig> popups;

	private void OnLocationChange(string[] args) {
		string link = args[1];
		PopupConfig popup = popups.Find((child) => { return child.name == link; });
		if (popup == null) {
			// An unknown name is logged, and the text is blanked so that a previous popup's text
			// is not shown.
			Debug.LogError("Unknown dialog '" + link + "'");
			message._object.guiText = string.Empty;
			title._object.guiText = string.Empty;
		} else {
			message._object.guiText = popup.message;
			title._object.guiText = popup.title;
			Facades<AudioFacade>.Instance.PlaySound("message_popup");
		}
	}

}

[System.Serializable]
public class PopupConfig {
	public string name;
	public string message;
	public string title;
}
