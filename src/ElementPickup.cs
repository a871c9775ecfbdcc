using UnityEngine;

/// <summary>A pickup of an element or the golden bell: the player touching it collects it, and it is gone.</summary>
public class ElementPickup : MonoBehaviour
{
	public EElement type;
	public int xpToGive;

	private void OnTriggerEnter(Collider other)
	{
		Character character = other.GetComponentInChildren<Character>();
		if (character == null || character.isAI)
			return;

		LevelController.Instance.elementCollected(this);
		Destroy(gameObject);
	}
}
