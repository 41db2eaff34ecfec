/*
 * Moves the camera by edge scrolling and zooms it with the scroll wheel, then clamps x and z to
 * the configured edges. Edge margins are a fraction of the screen size read once in Start, so
 * later resolution changes are not picked up.
 */
using UnityEngine;

public class PanCameraController : MonoBehaviour {

	public float topEdge;
	public float bottomEdge;

	public float rightEdge;
	public float leftEdge;

	public float zoomMinEdge;
	public float zoomMaxEdge;

	public float edgeBoundaryPercent = .05F;


	private int screenWidth;
	private int screenHeight;
	private int verticalEdge;
	private int horizontalEdge;

	public float speed = 5F;
	
	
	void Start () {
		screenWidth = Screen.width;
		screenHeight = Screen.height;
				
		float vertPos = screenHeight * edgeBoundaryPercent;
		float horzPos = screenWidth * edgeBoundaryPercent;
		
		// For example, a 1080-pixel-high screen with 0.05 gives a 54-pixel vertical margin.
		verticalEdge = (int)vertPos;
		horizontalEdge = (int)horzPos;
	}
	
	void Update () {
		Vector3 pos = transform.position;
		
		// In the middle both horizontal tests pass and the two moves cancel. Only inside the left
		// or right margin does one test fail, moving the camera toward that edge.
		if (Input.mousePosition.x > 0 + horizontalEdge) {
			pos = new Vector3(pos.x + speed * Time.deltaTime, pos.y, pos.z);
		}
		if (Input.mousePosition.x < screenWidth - horizontalEdge) {
			pos = new Vector3(pos.x - speed * Time.deltaTime, pos.y, pos.z);
		}
		if (Input.mousePosition.y > screenHeight - verticalEdge) {
			pos = new Vector3(pos.x, pos.y, pos.z + speed * Time.deltaTime);
		}
		if (Input.mousePosition.y < 0 + verticalEdge) {
			pos = new Vector3(pos.x, pos.y, pos.z - speed * Time.deltaTime);
		}
		
		// Zoom moves along y and z together. It applies only while y is above zoomMinEdge (zooming
		// in) or below zoomMaxEdge (zooming out).
		if (Input.GetAxis("Mouse ScrollWheel") > 0F&&pos.y>zoomMinEdge){//zoom in
			pos = new Vector3(pos.x, pos.y-speed * Time.deltaTime, pos.z+speed * Time.deltaTime);	
		}
		if (Input.GetAxis("Mouse ScrollWheel") < 0F&&pos.y<zoomMaxEdge){
			pos = new Vector3(pos.x, pos.y+speed * Time.deltaTime, pos.z-speed * Time.deltaTime);	
		}
		
		// Only x and z are clamped, after zoom has changed z, so zooming cannot push the camera
		// past topEdge or bottomEdge.
		if (pos.z > topEdge)
			pos = new Vector3(pos.x, pos.y, topEdge);
			
		if (pos.z < bottomEdge)
			pos = new Vector3(pos.x, pos.y, bottomEdge);
		
		if (pos.x > rightEdge)
			pos = new Vector3(rightEdge, pos.y, pos.z);

		if (pos.x < leftEdge)
			pos = new Vector3(leftEdge, pos.y, pos.z);
			
		
		transform.position = pos;
	}
}
