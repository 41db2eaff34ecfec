/*
 * On the OnDeath message, destroys the object's rigidbody and disables its collider.
 */
using UnityEngine;

public class OnDeath_DestroyCollider : MonoBehaviour {

	public OnDeath_DestroyCollider() {

	}
	// Use this for initialization
	void Start () {

	}

	void OnDeath(){
		Destroy(gameObject.rigidbody);
		Collider col = gameObject.collider;
		col.enabled = false;
	}
}
