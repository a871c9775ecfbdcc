using UnityEngine;

/// <summary>
/// Add a collision handler to the lightning projectile.
/// </summary>
public class LightningPlayerCollision : MonoBehaviour 
{
	public	Collider	source;
	
	public	LightningProjectile	lp;
	
	// Use this for initialization
	void Start () 
	{
		gameObject.name = "LightningPlayerCollision";
		gameObject.layer = LayerMask.NameToLayer("Projectile");
		
		// Add collider to the running instance
		gameObject.AddComponent<SphereCollider>();
		
		(collider as SphereCollider).radius = 0.2f;
		(collider as SphereCollider).center = Vector3.zero;
		(collider as SphereCollider).isTrigger = true; 		// Run into trigger so only a single hit is possible                                          // assuming hit possibility is reset on the player.
	}
	
	void OnTriggerEnter(Collider collider)
	{
		// Enter and Stay both check, so an enemy already inside the trigger when it turns on is
		// still hit.
		if(!enabled) return;
		
		checkCollision(collider);
	}

	void OnTriggerStay(Collider collider)
	{
		if(!enabled) return;
		
		checkCollision(collider);
	}

	void checkCollision(Collider collider)
	{
		if (!enabled) return;

		// Ignore collisions with the source
		if(collider == source) return;
				
		// Check for collisions
		switch(LayerMask.LayerToName(collider.gameObject.layer))
		{
			case "Enemy": 
			{
				// Only objects on the Enemy layer that have not died are hit; they must carry a
				// Character in their children.
				if(!collider.GetComponentInChildren<Character>().died)
				{
					hitCharacter(collider.GetComponentInChildren<Character>());
				}
				break;
			}
		}
	}
	
	void hitCharacter(Character character)
	{
		if(!enabled) return;

		// Knockback
		Vector3 knockback = new Vector3(Mathf.Sign(lp.rigidbody.velocity.x) * lp.knockback.x, lp.knockback.y);
		character.hit(lp.hitPoints,knockback);
		SendMessage("CharacterHit",SendMessageOptions.DontRequireReceiver);

		// Clean Up
		enabled = false;
		lp.Destroy();
	}
}
