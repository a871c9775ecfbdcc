using UnityEngine;

/// <summary>The level's pool of lightning bolts, handed out in turn so the oldest is reused.</summary>
public class LightningProjectileManager : MonoBehaviour
{
	public static LightningProjectileManager Instance;

	public LightningProjectile[] projectiles;

	private int next;

	private void Awake()
	{
		Instance = this;
	}

	public LightningProjectile GetNextProjectile()
	{
		next = (next + 1) % projectiles.Length;
		return projectiles[next];
	}
}
