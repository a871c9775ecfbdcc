/*
 * Exposes a public Blast method; calling it changes no state.
 */
using UnityEngine;

public class GoldenShockwave : MonoBehaviour {

	public void Blast(){

	}

}
