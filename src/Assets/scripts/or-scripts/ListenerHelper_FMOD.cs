using UnityEngine;

public class ListenerHelper_FMOD : MonoBehaviour {
	void Start(){}
	/// <summary>
	/// Copies only position, not rotation, every frame.
	/// </summary>
	void Update() {
		//keep on match with the camera object. camera is also listener.
		transform.position = Camera.main.transform.position;
	}
}
