using UnityEngine;

/// <summary>
/// Draws a vertical line from the object up to height units above it.
/// </summary>
public class PickupLineRendererControl : MonoBehaviour {

	public float height = 4.0f;

	LineRenderer lineRenderer;

	private Vector3 homePosition;

	public PickupLineRendererControl() {

	}
		// Use this for initialization
	void Awake(){
		lineRenderer = GetComponent<LineRenderer>();
		if(lineRenderer == null){
			Debug.LogWarning("No LineRenderer is attached to " + transform.name);
		}
	}
	void Start () {
		UpdateLinePosition();
	}

	// Update is called once per frame
	void Update () {
	
	}

	//fixed update once instead of constant update
	void FixedUpdate () {
		// Redraws only after the object has moved since the last redraw, checked at the physics
		// rate rather than every frame.
		if(homePosition != transform.position){
			UpdateLinePosition();
		}
	}

	void UpdateLinePosition(){
		lineRenderer.SetPosition(0, transform.position);
		Vector3 worldPos = new Vector3(transform.position.x, transform.position.y + height, transform.position.z);
		lineRenderer.SetPosition(1, worldPos);
		// Remembered so FixedUpdate can tell whether the object has moved.
		homePosition = transform.position;
	}
}
