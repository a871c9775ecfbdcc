/*
 * Only DestroyGO does anything here: it removes the whole GameObject this component is attached
 * to.
 */
using UnityEngine;

public class AnimDestroyer : MonoBehaviour {
	
	public void Awake()	
	{
		
	}
	
	public void startTimer( float time, bool doShrink ) {
		
	}
	
	void Update() {

		
	}
	
	public void DestroyGO()
	{
		Destroy(gameObject);
	}
}
