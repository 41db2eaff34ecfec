using UnityEngine;

// On the city map's Main Camera: zooms towards the building that was chosen, over the 2 seconds before "Gameplay" loads.
public class CameraZoomToPoint : MonoBehaviour {

	public float zoomTime = 2f;
	public float stopDistance = 2f;		// how far from the point the camera stops

	private bool isZooming;
	private float zoomTimer;
	private Vector3 startPos;
	private Vector3 targetPos;

	void Update () {
		if (isZooming) {
			zoomTimer += Time.deltaTime;
			transform.position = Vector3.Lerp(startPos, targetPos, zoomTimer / zoomTime);
			if (zoomTimer >= zoomTime) {
				isZooming = false;
			}
		}
	}

	public void OnZoomToPoint(Vector3 p) {
		startPos = transform.position;
		targetPos = p - (p - startPos).normalized * stopDistance;
		zoomTimer = 0;
		isZooming = true;
	}
}
