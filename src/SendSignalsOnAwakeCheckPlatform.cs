using UnityEngine;

/// <summary>Sends OnSignal to its targets on Awake; knows whether the platform is short of memory.</summary>
public class SendSignalsOnAwakeCheckPlatform : MonoBehaviour
{
	// Low-memory platforms load the _LOW_RES textures; this one is not.
	public static bool IS_LOW_MEMORY_MODE = false;

	public GameObject[] targets;

	private void Awake()
	{
		foreach (GameObject target in targets)
			target.SendMessage("OnSignal", SendMessageOptions.DontRequireReceiver);
	}
}
