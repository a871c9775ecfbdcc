using UnityEngine;

/// <summary>Spawns its prefab (an element, the bell) here; while enabled, again an interval after the last one is gone.</summary>
public class Spawner : MonoBehaviour
{
	public GameObject prefab;
	public float interval = 5f;

	private float timer;

	public GameObject lastObjectSpawned { get; private set; }

	private void Update()
	{
		if (lastObjectSpawned != null)
			timer = 0;
		else if ((timer += Time.deltaTime) >= interval)
			spawn();
	}

	public void spawn()
	{
		lastObjectSpawned = (GameObject)Instantiate(prefab, transform.position, Quaternion.identity);
	}
}
