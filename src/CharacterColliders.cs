/*
 * Gives a character four trigger sensors, for floor, ceiling, left wall and right wall, so
 * movement and state code can ask simple yes/no contact questions. All four sit under one
 * Colliders object on the "Level Only" layer. Each is sized from the bounds of the given
 * transform's collider. Each query just forwards the isColliding of its sensor.
 */
using UnityEngine;

public class CharacterColliders
{
	private CharacterCollider floorCollider;
	private CharacterCollider ceilingCollider;
	private CharacterCollider leftWallCollider;
	private CharacterCollider rightWallCollider;
	
	/// <summary>
	/// The transform must already have a collider, since every sensor size and position is read
	/// from its bounds.
	/// </summary>
	public CharacterColliders(Transform transform)
	{
		GameObject obj;

		GameObject collidersObj = new GameObject("Colliders");
		collidersObj.transform.parent = transform;
		collidersObj.transform.localPosition = Vector3.zero;

		// Create a collider for each surface of the character
		obj = new GameObject("floorCollider");
		floorCollider = obj.AddComponent<CharacterCollider>();
		obj.layer = LayerMask.NameToLayer("Level Only");
		obj.transform.parent = collidersObj.transform;
		obj.transform.localPosition = Vector3.zero;
		// With the 0.7 × 1.79 × 1 box that Character adds, the floor sensor is 0.35 wide and 0.5
		// tall, centred on the origin so half of it extends below the feet.
		obj.transform.localScale = new Vector3(transform.collider.bounds.size.x / 2f, 0.5f, transform.collider.bounds.size.z);
		
		obj = new GameObject("ceilingCollider");
		ceilingCollider = obj.AddComponent<CharacterCollider>();
		obj.layer = LayerMask.NameToLayer("Level Only");
		obj.transform.parent = collidersObj.transform;
		// The ceiling sensor sits at the top of the collider and is 0.2 tall.
		obj.transform.localPosition = Vector3.up * transform.collider.bounds.size.y;
		obj.transform.localScale = new Vector3(transform.collider.bounds.size.x / 2f, 0.2f, transform.collider.bounds.size.z);
		
		obj = new GameObject("leftWallCollider");
		leftWallCollider = obj.AddComponent<CharacterCollider>();
		obj.layer = LayerMask.NameToLayer("Level Only");
		obj.transform.parent = collidersObj.transform;
		// Each wall sensor is 0.1 thick, at ±extents.x (±0.35 for that box), centred at half
		// height and half the collider height tall.
		obj.transform.localPosition = new Vector3(-transform.collider.bounds.extents.x, transform.collider.bounds.size.y / 2f, 0);
		obj.transform.localScale = new Vector3(0.1f, transform.collider.bounds.size.y / 2f, transform.collider.bounds.size.z);

		obj = new GameObject("rightWallCollider");
		rightWallCollider = obj.AddComponent<CharacterCollider>();
		obj.layer = LayerMask.NameToLayer("Level Only");
		obj.transform.parent = collidersObj.transform;
		obj.transform.localPosition = new Vector3(transform.collider.bounds.extents.x, transform.collider.bounds.size.y / 2f, 0);
		obj.transform.localScale = new Vector3(0.1f, transform.collider.bounds.size.y / 2f, transform.collider.bounds.size.z);
	}

	public bool isGrounded
	{
		get
		{
			return floorCollider.isColliding;
		}
	}
	
	public bool isTouchingLeftWall
	{
		get
		{
			return leftWallCollider.isColliding;
		}
	}
	
	public bool isTouchingRightWall
	{
		get
		{
			return rightWallCollider.isColliding;
		}
	}

	public bool isTouchingCeiling
	{
		get
		{
			return ceilingCollider.isColliding;
		}
	}
}
