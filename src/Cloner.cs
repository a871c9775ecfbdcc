using UnityEngine;

/// <summary>Makes the flying copy of a character killed by a hit.</summary>
public static class Cloner
{
	public static void clone(GameObject original, Vector3 velocity)
	{
		throw new System.NotImplementedException("A level");
	}
}
