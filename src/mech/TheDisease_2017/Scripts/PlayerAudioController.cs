using UnityEngine;
using FMOD.Studio;

public class PlayerAudioController : MonoBehaviour {

    private FMOD_StudioSystem soundSystem;
    private EventInstance oneShot2d;

	void Start () {
        Initialize();
	}

    // Finds the FMOD system; callers that play before Start has run call it first.
    public void Initialize () {
        //find FMOD global object
        if (soundSystem == null)
        {
            // Needs an active object named exactly FMOD_StudioSystem; otherwise Find returns null
            // and GetComponent throws.
            GameObject FMODObject = GameObject.Find("FMOD_StudioSystem");
            soundSystem = FMODObject.GetComponent<FMOD_StudioSystem>();
        }
	}
	

    public void PlayOneShot(string s)
    {
        soundSystem.PlayOneShot(s, transform.position);
    }

    public void PlaySoundAtPos(string s, Vector3 pos)
    {
        soundSystem.PlayOneShot(s, pos);
    }

    public void PlayOneShot2D(string s)
    {
        oneShot2d = soundSystem.GetEvent(s);
        // Releasing right after start lets FMOD free the instance once playback ends.
        oneShot2d.start();
        oneShot2d.release();
    }
}
