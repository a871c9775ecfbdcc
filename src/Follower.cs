using UnityEngine;

/// <summary>Keeps its GameObject on a target, and is gone with it.</summary>
public class Follower : MonoBehaviour
{
	public Transform target;

	private void Update()
	{
		if (target)
			transform.position = target.position;
		else
			Destroy(gameObject);
	}
}
