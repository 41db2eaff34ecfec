/*
 * On death, waits deathDelay seconds and then destroys the whole game object.
 */
using UnityEngine;
using System.Collections;

public class Death : MonoBehaviour {

	public float deathDelay = .1f;

	// Use this for initialization
	void Start () {
	
	}
	IEnumerator OnDeath() {
		
		yield return new WaitForSeconds (deathDelay);
		Destroy(gameObject);
	}
}
