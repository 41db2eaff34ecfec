using UnityEngine;

public class Sprite_Billboard : MonoBehaviour {

	private Camera			m_Camera;
	private Transform		spriteContainer;
	private PackedSprite	sprite;


	public Sprite_Billboard() {

	}

	// Use this for initialization
	void Start () {
		m_Camera = Camera.main;
		spriteContainer = transform.FindChild("SpriteContainer");
		// Falls back to this object when there is no child named SpriteContainer. Either way it
		// needs a renderer.
		if(spriteContainer == null){//back up if no child object found
			spriteContainer = transform;
		}
	}
	
	// checks if visible, to avoid unnecessary processing (may be negligible)
	void Update () {
		// Fetched again in case the main camera changes or was missing at start.
		if(m_Camera == null){
			m_Camera = Camera.main;
		}
		if(spriteContainer.renderer.isVisible && m_Camera != null){
			//rotate on y axis to match m_Camera
			Vector3 targetAngle = m_Camera.transform.forward;
			// Y is zeroed so the sprite only turns around the vertical axis and never tilts with
			// camera pitch.
			targetAngle.y = 0;
			spriteContainer.transform.rotation = Quaternion.LookRotation(targetAngle);
		}
	}
}
