using UnityEngine;

/// <summary>Component, added by name, that keeps its GameObject across scene loads.</summary>
public class DontDestroyOnLoad : MonoBehaviour
{
}
