using UnityEngine;

/// <summary>Sends signals on Awake according to the platform; knows whether memory is low.</summary>
public class SendSignalsOnAwakeCheckPlatform : MonoBehaviour
{
	public static bool IS_LOW_MEMORY_MODE;
}
