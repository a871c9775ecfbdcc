using UnityEngine;

/// <summary>The pool of lightning bolts.</summary>
public class LightningProjectileManager : MonoBehaviour
{
	public static LightningProjectileManager Instance;

	public LightningProjectile GetNextProjectile()
	{
		throw new System.NotImplementedException("Combat and elements");
	}
}
