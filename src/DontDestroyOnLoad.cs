using UnityEngine;

/// <summary>
/// Keeps its object alive across scene loads; added by name to the GUI cameras.
/// </summary>
public class DontDestroyOnLoad : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
