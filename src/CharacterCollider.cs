/*
 * A trigger sensor that remembers the last collider it overlaps. Enter and stay events set
 * collidingWith. An exit only sets a flag, and the next Update clears collidingWith unless a stay
 * event has cancelled the flag first.
 */
using UnityEngine;

public class CharacterCollider : MonoBehaviour
{
	public Transform collidingWith;

	private bool exitedLastFrame = false;

	private void Start()
	{
		gameObject.AddComponent<BoxCollider>();
		collider.isTrigger = true;
	}
	
	private void OnTriggerEnter(Collider collider)
	{
		collidingWith = collider.transform;
	}

	private void OnTriggerStay(Collider collider)
	{
		collidingWith = collider.transform;
		exitedLastFrame = false;
	}

	private void OnTriggerExit(Collider collider)
	{
		if (gameObject.name == "floorCollider")
		{
			// Workaround for Unity screwing up the rigidbody after being set inactive and then active again
			transform.parent.parent.position += Vector3.right * 0.001f;
			transform.parent.parent.position -= Vector3.right * 0.001f;
		}

		exitedLastFrame = true;
	}

	private void Update()
	{
		if (exitedLastFrame)
		{
			collidingWith = null;
			exitedLastFrame = false;
		}
	}

	public bool isColliding
	{
		get
		{
			// Unity's bool conversion of an Object is false both for null and for a destroyed
			// object.
			return (bool)collidingWith;
		}
	}
}
