using UnityEngine;

/// <summary>Makes the flying body of a character killed by a hit: a copy without its scripts, gone after a few seconds.</summary>
public static class Cloner
{
	private const float LIFETIME = 3f;

	public static void clone(GameObject original, Vector3 velocity)
	{
		GameObject body = (GameObject)Object.Instantiate(original, original.transform.position, original.transform.rotation);
		foreach (MonoBehaviour script in body.GetComponentsInChildren<MonoBehaviour>())
			Object.DestroyImmediate(script);
		body.transform.parent = LevelController.Instance.transform;
		body.AddComponent<Rigidbody>().velocity = velocity;
		LevelController.Instance.Invoke_TimeScaleIndependent(() => Object.Destroy(body), LIFETIME);
	}
}
