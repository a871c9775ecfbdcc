/*
 * Publishes the most recently awakened instance statically and fires by resetting an existing
 * projectile at a position.
 */
using UnityEngine;

public class EarthProjectileManager : MonoBehaviour {

	public EarthProjectile[] projectiles;

	public static EarthProjectileManager Instance;

	void Awake(){
		Instance = this;
	}

	public void FireProjectile(int weaponLevel,Vector3 position){
		// weaponLevel must be a valid index into projectiles.
		EarthProjectile projectile = projectiles[weaponLevel];
		projectile.Reset(position);
	}

}
