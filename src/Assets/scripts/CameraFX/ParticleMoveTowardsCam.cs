/*
 * At Start, moves this object once by up to 0.2 units toward the main camera.
 */
using UnityEngine;

public class ParticleMoveTowardsCam : MonoBehaviour {

	private float distance = 0.2f;

	public ParticleMoveTowardsCam() {

	}

	// Use this for initialization
	void Start () {
		Camera cam = Camera.main;
		transform.position = Vector3.MoveTowards(transform.position, cam.transform.position, distance);
	}

}
