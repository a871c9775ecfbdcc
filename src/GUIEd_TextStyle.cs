using UnityEngine;

/// <summary>Inspector settings of a text style: edge, outline and glow.</summary>
public class GUIEd_TextStyle : MonoBehaviour
{
	public float edge;
	public float aascale;
	public float outline;
	public float outlinesize;
	public Color outlineColor;
	public float glowx;
	public float glowy;
	public float glowstart;
	public float glowend;
	public Color glowColor;
}
