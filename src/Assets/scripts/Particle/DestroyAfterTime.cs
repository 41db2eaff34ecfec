/*
 * Counts lifeSpan down in LateUpdate and destroys the object once it drops below zero.
 */
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour {

	public float lifeSpan = 0.6f;



	public DestroyAfterTime() {

	}
	// Use this for initialization
	void Start () {

	}

	void LateUpdate () {
		lifeSpan -= Time.deltaTime;
		if(lifeSpan < 0.0f){
			Destroy(gameObject);
		}
	}
}
