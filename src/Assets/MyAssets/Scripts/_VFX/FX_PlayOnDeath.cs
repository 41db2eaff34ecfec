/*
 * On death, spawns a particle effect slightly below the object after startDelay, then stops it
 * after a random lifetime between minLifetime and maxLifetime. Both timers pass through _sync,
 * which holds while SetIsPaused has set the pause flag and then waits to the end of the frame.
 * _sync only holds before and after each wait, so a pause during a WaitForSeconds does not extend
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FX_PlayOnDeath : MonoBehaviour 
{
	//Timing vars 
	public float startDelay = 1.5f;
	public float yOffset = -0.5f;
	public float maxLifetime = 15.0f;
	public float minLifetime = 6.0f;
	private float lifetime;

	//Prefabs
	public Transform fx;

	private ParticleSystem ps;
	private bool isPaused;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void OnDeath()
	{
		if(fx != null)
		{
			StartCoroutine("StartSmoke");
			// Lifetime counts from death, not from when the smoke appears: with startDelay 1.5 and
			// a lifetime of 6, the effect plays for about 4.5 seconds.
			lifetime = Random.Range(minLifetime, maxLifetime);
			StartCoroutine("EndFX");
		}
	}

	private IEnumerator StartSmoke()
	{
		yield return _sync();
		yield return new WaitForSeconds (startDelay);
		yield return _sync();

		// -90 degrees about X turns the particle system's forward axis straight up.
		Quaternion rot = Quaternion.Euler(-90, 0, 0);
		Vector3 pos = new Vector3(transform.position.x, 
		                          transform.position.y + yOffset, 
		                          transform.position.z);
		                          
		Transform t = Instantiate(fx, pos, rot) as Transform;
		ps = t.GetComponent<ParticleSystem>();
		ps.Play();
	}

	private IEnumerator EndFX()
	{
		yield return _sync();
		yield return new WaitForSeconds (lifetime);
		yield return _sync();
		
		//Make sure it hasn't been destroyed first
		if(ps != null)
		{
			ps.Stop();
		}
	}

	public void SetIsPaused(bool b)
	{
		isPaused = b;
	}

	public Coroutine _sync()
	{
		return StartCoroutine(PauseRoutine());
	}
	
	public IEnumerator PauseRoutine()
	{			
		while (isPaused)
		{
			yield return new WaitForFixedUpdate();
		}
		
		yield return new WaitForEndOfFrame();
	}
}
