using UnityEngine;

/// <summary>A projectile fired by a character.</summary>
public class Projectile : MonoBehaviour
{
	public Collider source;
	public int direction;
}
