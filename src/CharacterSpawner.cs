/*
 * Instantiates a prefab at this spawner's position and parents it under LevelController.Instance.
 * It then stores the spawner in the new object's Character, so both the controller and that
 * component must exist. The other overload plays a sound first.
 */
using UnityEngine;

/// <summary>Spawns characters at its position, under the level controller.</summary>
public class CharacterSpawner : MonoBehaviour
{
	public GameObject spawn(GameObject prefab)
	{
		GameObject obj = (GameObject)Instantiate(prefab, transform.position, Quaternion.identity);
		obj.transform.parent = LevelController.Instance.transform;
		obj.GetComponent<Character>().parentSpawner = this;
		return obj;
	}

	public GameObject spawn(GameObject prefab, float volume, string sound)
	{
		Facades<AudioFacade>.Instance.PlaySound(sound, volume);
		return spawn(prefab);
	}
}
