/*
 * Plays UI click and mouse-over sounds as one-shot 2D events through the AudioController on the
 * AudioControl object, unless muted.
 */
using UnityEngine;
using FMOD.Studio;

public class OnClickPlaySound : MonoBehaviour 
{
	private FMOD_StudioSystem soundSystem;
	private FMOD.Studio.EventInstance clickAudio;
	private AudioController audioCon;
	private bool isMuted = false;
	
	public string clickSound = "event:/ui/btn_normal";
	public string mouseOverSound = "event:/ui/btn_rollover_main";

	/// <summary>
	/// The controller is looked up once at start, so if none exists then, every later play call
	/// does nothing.
	/// </summary>
	void Start () 
	{
	   GameObject audioObj = GameObject.Find("AudioControl");
	   if (audioObj != null) audioCon = audioObj.GetComponent<AudioController>();
	   if (audioCon == null)
	   {
			Debug.LogWarning("There is no audio controller in this scene"); 
	   }
	}

	public void PlayClickSound()
	{
		// An empty event path, a missing controller or the mute flag each suppress the sound.
		if (clickSound != string.Empty && audioCon != null && !isMuted)
		{
			audioCon.PlayOneShot2D(clickSound);
		}
	}

	public void PlayMouseOverSound()
	{
		if (mouseOverSound != string.Empty && audioCon != null && !isMuted)
		{
			audioCon.PlayOneShot2D(mouseOverSound);
		}
	}

	public void SetMute(bool b)
	{
		isMuted = b;
	}
}
