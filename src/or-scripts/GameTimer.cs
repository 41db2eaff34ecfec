/*
 * Adds up time in physics steps, so it stops counting while the time scale is zero.
 */
using UnityEngine;

public class GameTimer : MonoBehaviour {
	
	private float currentTime = 0.0f;
	
	void Start() {}
	
	void Update() {}
	
	void FixedUpdate() {
		currentTime = currentTime + Time.deltaTime;
	}
	
	public float GetCurrentTime() {
		return currentTime;
	}
}
