using UnityEngine;

/// <summary>A reusable earth projectile of EarthProjectileManager.</summary>
public class EarthProjectile : MonoBehaviour
{
	public void Reset(Vector3 position)
	{
		throw new System.NotImplementedException("Combat and elements");
	}
}
