using UnityEngine;

/// <summary>A pooled lightning bolt, woken by LightningProjectileManager.</summary>
public class LightningProjectile : MonoBehaviour
{
	public float hitPoints;
	public Vector2 knockback;

	public void WakeUp(Character.ProjectileLaunchInfo info, Vector3 position, float angle, float scale)
	{
		throw new System.NotImplementedException("Combat and elements");
	}

	public void Destroy()
	{
		throw new System.NotImplementedException("Combat and elements");
	}
}
