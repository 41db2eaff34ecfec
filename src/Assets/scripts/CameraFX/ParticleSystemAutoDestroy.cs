/*
 * Destroys the object once its particle system is no longer alive.
 */
using UnityEngine;

public class ParticleSystemAutoDestroy : MonoBehaviour {

	public ParticleSystemAutoDestroy() {

	}
	
	void LateUpdate () {
	    if(!particleSystem.IsAlive()){
	        Destroy(gameObject);
	    } 
	}
}
