using UnityEngine;

/// <summary>The MonoBehaviour that loads the DeepThought tree and drives it each frame.</summary>
public class DeepThoughtBehaviour : MonoBehaviour
{
	public static bool IsLoadFinished { get; private set; }
}
