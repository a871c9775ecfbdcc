/*
 * Emits particlesToEmit particles from this object's ParticleSystem whenever any collider enters
 * its trigger.
 */
using UnityEngine;

public class EnvironmentEmitterTrigger : MonoBehaviour 
{

	public int particlesToEmit;
	
	void OnTriggerEnter(Collider c)
	{
		gameObject.GetComponent<ParticleSystem>().Emit(particlesToEmit);
	}
}
