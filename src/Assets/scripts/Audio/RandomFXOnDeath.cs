/*
 * After receiving OnDeath, repeatedly spawns a particle effect above the object. Each spawn can
 * also play a 3D sound through the AudioController found on "AudioControl". FixedUpdate counts
 * time while not paused, and each time the interval passes it rolls a chance to fire. The timer
 * restarts whether or not the effect fires.
 */
using UnityEngine;

public class RandomFXOnDeath : MonoBehaviour {

	public Transform		fX;
	public float			timeBetweenFX	= 1.5f;
	public float 			chancesOfOccuring = 100.0f;
	public float			yOffset;
	public string			fxSoundID;

	private bool			isDead = false;
	private ParticleSystem	ps;
	private float			timeSinceLastFX;
	private AudioController	audioCon;
	private bool			isPaused;

	public RandomFXOnDeath() {

	}
	// Use this for initialization
	void Start () {
		GameObject audioControl = GameObject.Find("AudioControl");
		if(audioControl != null){
			audioCon = audioControl.GetComponent<AudioController>();
		}
	}		
	
	void FixedUpdate () {
		if(isDead && !isPaused){
			timeSinceLastFX += Time.deltaTime;
			if(timeSinceLastFX > timeBetweenFX){
				// The roll is 0 to 99, so a chancesOfOccuring of 100 always fires and 30 fires on
				// about 30% of rolls.
				int choice = Random.Range(0,100);
					if(choice < chancesOfOccuring){
						FireFX();
					} else {
						timeSinceLastFX = 0.0f;
					}
			}
		}		
	}

	void OnDeath(){
		isDead = true;
	}

	private void FireFX(){
		Quaternion qaRotation = Quaternion.Euler(-90, 0.0f, 0.0f);
		Vector3 pos = new Vector3(transform.position.x, transform.position.y + yOffset, transform.position.z);
		Transform ob = Instantiate(fX, pos, qaRotation) as Transform;
		ps = ob.GetComponent<ParticleSystem>();
		ps.Play();
		timeSinceLastFX = 0.0f;
		// The sound needs both a non-empty ID and an AudioController found in Start; the particle
		// effect plays either way.
		if(fxSoundID != string.Empty && audioCon != null){
		audioCon.PlayOneShot3D(fxSoundID, transform.position);
		}
	}

/* called externally*/
	public void SetIsPaused(bool b){
		isPaused = b;
	}
}
