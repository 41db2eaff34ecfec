/*
 * Plays a rollover sound through the scene's AudioController when OnRollOver is called.
 */
using UnityEngine;
using FMOD.Studio;

public class OnRolloverPlaySound : MonoBehaviour {

	private AudioController audioCon;

	public string rollOverSound = "event:/ui/btn_rollover_main";

	void Awake ()
	{
		GameObject audioObj = GameObject.Find("AudioControl");

		if (audioObj != null)
		{
			audioCon = audioObj.GetComponent<AudioController>();
		}
	}

    void Update()
    {
    }

	public void OnRollOver()
	{
		// Playback is skipped if the path is empty or no AudioControl object existed at Awake.
		if (rollOverSound != string.Empty && audioCon != null)
		{
			audioCon.PlayOneShot2D(rollOverSound);
		}
	}
}
