using UnityEngine;

/// <summary>Spawns characters at its position.</summary>
public class CharacterSpawner : MonoBehaviour
{
	public GameObject spawn(GameObject prefab)
	{
		throw new System.NotImplementedException("A level");
	}

	public GameObject spawn(GameObject prefab, float delay, string sound)
	{
		throw new System.NotImplementedException("A level");
	}
}
