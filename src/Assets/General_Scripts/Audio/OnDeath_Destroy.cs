/*
 * Destroys its whole game object when it receives the OnDeath message.
 */
using UnityEngine;

public class OnDeath_Destroy : MonoBehaviour {


	public OnDeath_Destroy() {

	}

	void OnDeath(){

		Destroy(gameObject);

	}
}
