/*
 * Clears the double-jump flag on the Character inside whatever collider leaves this trigger.
 */
using UnityEngine;

public class DoubleJumpEnabler : MonoBehaviour {

	private void OnTriggerExit(Collider col){	
		col.GetComponentInChildren<Character>().hasDoubleJumped = false;
	}
}
