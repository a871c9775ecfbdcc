using UnityEngine;

/// <summary>A pickup that turns the player into an element.</summary>
public class ElementPickup : MonoBehaviour
{
	public EElement type;
	public int xpToGive;
}
