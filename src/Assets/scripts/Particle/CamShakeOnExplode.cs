/*
 * Waits until this object's particle system is playing, then sends the player's CameraEffects one
 * shake. The shake weakens linearly with distance, and there is none at or beyond maxDistance.
 */
using UnityEngine;

public class CamShakeOnExplode : MonoBehaviour {


	private bool			isActive;
	public float 			shakeIntensity 		= 0.3f;
	public float			shakeTime 			= 0.3f;
	public float			maxDistance			= 30.0f;
	

	public CamShakeOnExplode() {

	}
	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		if(isActive == false){
			if(particleSystem.isPlaying){
				isActive = true;
				SendCamShake();
			}
		}
	}

	private void SendCamShake(){
		GameObject target = GameObject.FindGameObjectWithTag("Player");
		CameraEffects camEffects = target.GetComponent<CameraEffects>();
		float distance = Vector3.Distance(target.transform.position, transform.position);
		if(distance < maxDistance){
			// For example, intensity 0.3 at distance 15 out of 30 gives 0.15. The field itself is
			// overwritten, and isActive keeps this to a single call.
			shakeIntensity = shakeIntensity * (1.0f - distance/maxDistance);
			camEffects.GetCamShake(shakeIntensity, shakeIntensity, shakeTime);
		}
	}

}
