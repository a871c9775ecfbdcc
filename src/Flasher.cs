using UnityEngine;

/// <summary>Flashes a character when it is hit.</summary>
public class Flasher : MonoBehaviour
{
	public void HitFlash()
	{
		throw new System.NotImplementedException("A level");
	}
}
