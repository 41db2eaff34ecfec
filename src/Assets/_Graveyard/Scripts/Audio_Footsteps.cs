/*
 * Plays footstep sounds for a CharacterController through a single FMOD event instance, spacing
 * steps by speed. Each FixedUpdate derives a volume and a step interval from velocity over
 * maxVelocity, which grows to the highest speed seen. It then advances a timer that restarts the
 * PlayFootstep coroutine when the interval passes. PlayFootstep starts the event and stops it with
 * a fade-out 0.2 seconds later. Extra steps fire when movement begins and when the controller
 * comes to rest on the ground. OnDeath stops and releases the instance.
 */
using UnityEngine;
using System.Collections;

public class Audio_Footsteps : MonoBehaviour {

	private float timer;
	private float velocity;
	private CharacterController controller;
	private float currentVolume;
	private float volumeScale;
	private float velocityModifier;
	private float timeBetweenSteps;
	private float gapBetweenSteps;
	private bool hasPlayedStartingStep = false;
	private FMOD_StudioSystem soundSystem;
	private FMOD.Studio.EventInstance footstep;
	private FMOD.Studio.ParameterInstance surface;
	private string surfaceParameterName = "surface_index";
	private bool stopped = true;

	public float minTimeBetweenSteps = .1f;
	public float maxTimeBetweenSteps = .35f;
	public float maxVelocity = 7.0f;
	public float minVolume = .1f;

	//AUDIO
	public string soundFootstep;
	
	void Start () {
		controller = gameObject.GetComponent<CharacterController>();
		
		if(soundSystem == null)
		{
			GameObject go = GameObject.Find("FMOD_StudioSystem");
			soundSystem = go.GetComponent<FMOD_StudioSystem>();
		}
		
		footstep = soundSystem.GetEvent(soundFootstep);
		footstep.getParameter(surfaceParameterName, out surface);

		surface.setValue(1f); //set surface to stone
		// Volume runs from minVolume at rest to 1 at maxVelocity: with minVolume 0.1, half speed
		// gives 0.1 + 0.9 * 0.5 = 0.55.
		volumeScale = 1.0f - minVolume;
		timeBetweenSteps = maxTimeBetweenSteps;
		// The interval shrinks from maxTimeBetweenSteps toward minTimeBetweenSteps as speed rises:
		// at half speed with the defaults it is 0.35 - 0.25 * 0.5 = 0.225 seconds.
		gapBetweenSteps = Mathf.Abs(maxTimeBetweenSteps - minTimeBetweenSteps);
	}
	
	void FixedUpdate () {
		
		velocity = controller.velocity.magnitude;
		if(velocity > .05f && hasPlayedStartingStep == false)
		{
			StartCoroutine("PlayFootstep");
			hasPlayedStartingStep = true;
		}
		
		if(velocity > maxVelocity)
		{
			// Raising maxVelocity keeps velocityModifier at most 1, so volume and interval stay
			// within their ranges.
			maxVelocity = velocity;
		}
		
		if(velocity == 0)
		{
			stopped = true;
			timer = 0.0f;
		}
		
		velocityModifier = velocity / maxVelocity;
		
		currentVolume = minVolume + volumeScale * velocityModifier;
		
		timeBetweenSteps = maxTimeBetweenSteps - gapBetweenSteps * velocityModifier;
		
		if(velocity > 0.05f && stopped && controller.isGrounded)
		{
			StartCoroutine("PlayFootstep");
			stopped = false;
		}
		
		if(controller.isGrounded && velocity > 0)
		{
			// The timer also fills in proportion to speed, so at half speed it fills at half rate,
			// on top of the longer interval.
			timer += Time.deltaTime * velocity / maxVelocity;
			if(timer > timeBetweenSteps)
			{
				StopCoroutine("PlayFootstep"); //the last step's stop would cut this one off
				StartCoroutine("PlayFootstep");
				timer = 0.0f;
			}
		}
		
		// Plays a final step on stopping and rearms the starting step for the next movement.
		if(hasPlayedStartingStep && controller.isGrounded && velocity == 0)
		{
			StopCoroutine("PlayFootstep");
			StartCoroutine("PlayFootstep");
			hasPlayedStartingStep = false;
		}
	}
	
	IEnumerator PlayFootstep ()
	{
		footstep.setVolume(currentVolume);
		footstep.set3DAttributes(FMOD.Studio.UnityUtil.to3DAttributes(transform.position));
		footstep.start();
		
		yield return new WaitForSeconds(.2f);
		
		footstep.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
	}
	void OnDeath()
	{
		footstep.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
		footstep.release();
	}
}
