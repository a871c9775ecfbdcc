using UnityEngine;

/// <summary>The MonoBehaviour of a screen dock, on the dock's GameObject beside its screen script.</summary>
public class GUIEd_Screen : MonoBehaviour
{
	public bool isActive;
	public bool interactive;
	public bool overlay;
	public bool modal;
	public bool solo;
	public string localisationRoot;
}
