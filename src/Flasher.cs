using UnityEngine;

/// <summary>Flashes a character's renderers red for a moment when it is hit.</summary>
public class Flasher : MonoBehaviour
{
	private const float FLASH_TIME = 0.1f;

	public void HitFlash()
	{
		SetColour(Color.red);
		CancelInvoke("EndFlash");
		Invoke("EndFlash", FLASH_TIME);
	}

	private void EndFlash()
	{
		SetColour(Color.white);
	}

	private void SetColour(Color colour)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
			r.material.color = colour;
	}
}
