using UnityEngine;

/// <summary>Keeps its GameObject on a target.</summary>
public class Follower : MonoBehaviour
{
	public Transform target;
}
