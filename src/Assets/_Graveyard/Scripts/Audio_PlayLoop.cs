/*
 * Fetches a looping FMOD event on Start and starts it when playOnStart is set. On death it stops
 * the loop immediately and releases it.
 */
using UnityEngine;

public class Audio_PlayLoop : MonoBehaviour {

	private FMOD.Studio.EventInstance loop;
	private FMOD_StudioEventEmitter studioEventEmitter;
	public string loopID;
	public bool playOnStart = true;

	void Start () 
	{
		loop = FMOD_StudioSystem.instance.GetEvent(loopID);
		if(playOnStart)
		{
			PlayAudio();
		}
	}
	public void PlayAudio()
	{
		loop.start();
	}
	void OnDeath()
	{
		loop.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
		loop.release();
	}
}
