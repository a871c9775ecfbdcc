using UnityEngine;

/// <summary>Spawns pickups (elements, the bell) at its position.</summary>
public class Spawner : MonoBehaviour
{
	public GameObject lastObjectSpawned { get; private set; }

	public void spawn()
	{
		throw new System.NotImplementedException("Combat and elements");
	}
}
