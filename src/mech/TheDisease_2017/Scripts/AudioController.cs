using UnityEngine;

// The sound player on "AudioControl" in the bunker, map, merchants' and menu screens: PlayerAudioController's FMOD calls
// under the names that the screens' scripts use.
public class AudioController : PlayerAudioController {

    public void PlayOneShot3D(string s, Vector3 pos)
    {
        PlaySoundAtPos(s, pos);
    }

    public void PlayVoice2d(string s)
    {
        PlayOneShot2D(s);
    }
}
