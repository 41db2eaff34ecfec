/*
 * Plays a runner's voice lines and breathing loops through FMOD. Initialize must run first: it
 * picks the voice folder from the current runner's name and finds the audio controller, and until
 * then playerID is empty, so PlayVoiceEvent stays silent. One-shot lines go through
 * PlayVoiceEvent, which refuses to speak while an earlier line's timer runs, after death, or
 * during hurt breathing unless the caller allows it. The hurt-breathing loop follows
 * OnUpdateHealth and stops on recovery, death, level end, or after hurtBreathingTime seconds.
 * Sprinting uses a second event instance that callers start and stop.
 */
using UnityEngine;
using System.Collections;

public class CharacterVoiceController : MonoBehaviour {

    private AudioController audioCon;
    public FMOD_StudioSystem soundSystem;

    FMOD.Studio.EventInstance breathing;
    FMOD.Studio.EventInstance sprinting;

    /// <summary>
    /// Voice folder placed in event paths such as event:/vo/&lt;id&gt;/jump.
    /// </summary>
    private string playerID = string.Empty;

    private bool isDead;
    private bool isTalking;
    private bool isHurtBreathing;
    /// <summary>
    /// Seconds left before another line may play; set from each line's time argument and counted
    /// down in FixedUpdate.
    /// </summary>
    private float talkingTimer;
    private float hurtBreathingCounter;
    /// <summary>
    /// A breathing loop that runs this long is wound down by FixedUpdate even if health stays low;
    /// a later OnUpdateHealth call can start it again.
    /// </summary>
    private float hurtBreathingTime = 5f; 
	// Use this for initialization
	void Start () {

    }

    // Update is called once per frame
    void Update () {

	    // The Alpha4 key plays the weapon-pickup line directly.
	    if (Input.GetKeyDown (KeyCode.Alpha4)) {
            PickupWeaponEmote();	
	    }
	}

    void FixedUpdate () {

        if (isTalking)
        {
            talkingTimer -= Time.deltaTime;

           if (talkingTimer < 0f)
            {
                isTalking = false;
                talkingTimer = 0f;
            }
        }

        if (isHurtBreathing)
        {
            hurtBreathingCounter += Time.deltaTime;

            if (hurtBreathingCounter > hurtBreathingTime)
            {
                // A non-immediate stop, so the loop plays its ending through the end parameter.
                StopHurtBreathing();
            }
        }



    }

    public void Initialize()
    {
        // initialize to where everything and audio might be ready
        soundSystem = FMOD_StudioSystem.instance;

        GameObject gameCon = GameObject.Find("GameControl");
        SimSaveLoad ssl = gameCon.GetComponent<SimSaveLoad>();
        string runner = ssl.GetCurrentRunnerName();

        // Several runners share a voice folder, and any name not listed falls to the last branch,
        // so a new runner without its own branch gets that default voice.
        if (runner == "Molly Pop")
        {
            playerID = "molly_pop";
        }
        else if (runner == "Dallas Beach")
        {
            playerID = "dallas_beach";
        }
        else if (runner == "Cleopatra Rex")
        {
            playerID = "cleopatra_rex";
        }
        else if (runner == "Royce Hall")
        {
            playerID = "royce_hall";
        }
        else if (runner == "Kassidee")
        {
            playerID = "kassidee";
        }
        else if (runner == "Cassy Charmz")
        {
            playerID = "molly_pop";
        }
        else if (runner == "Yuki Drop")
        {
            playerID = "molly_pop";
        }
        else if (runner == "Star Revolver")
        {
            playerID = "molly_pop";
        }
        else if (runner == "Gum Dropship")
        {
            playerID = "dallas_beach";
        }
        else if (runner == "Null Point")
        {
            playerID = "dallas_beach";
        }
        else
        {
            playerID = "molly_pop";
        }

        GameObject audioControl = GameObject.Find("AudioControl");
        audioCon = audioControl.GetComponent<AudioController>();

        Health playerHealth = GetComponent<Health>();
        // maxHealth / 5f is 20% of max, e.g. 20 of 100, so a runner starting at or below that
        // skips the start line.
        if (playerHealth.GetCurrentHealth() > playerHealth.maxHealth / 5f)
        {
            PlayStartLevelEmote(); 
        }
    }

    void PlayStartLevelEmote()
    {
        // play event
        GameObject gameCon = GameObject.Find("GameControl");
        SaveGameManager saveMan = gameCon.GetComponent<SaveGameManager>();

        // The floor index counts from zero, so +1 makes the first floor 1, which gets the bunker
        // line.
        int curLevelFloor = saveMan.GetCurrentBuildingCurrentFloor() + 1;
        if(curLevelFloor == 1)
        {
            // starting bunker level
            PlayVoiceEvent("start_bunker", 2f);
        }
        else
        {
            // normal new level
            PlayVoiceEvent("start_level", 2f);
        }
        
    }

    IEnumerator PlayHitEmote(string emoteID)
    {
        // The line plays 0.22 s after the call, with a short 0.1 s lock and playOverHurtBreathing
        // set, so hit lines cut through breathing and can follow each other quickly.
        yield return new WaitForSeconds(.22f);

        PlayVoiceEvent(emoteID, .1f, true);
    }

    public void JumpEmote()
    {
        PlayVoiceEvent("jump", .2f);
    }

    public void PickupWeaponEmote()
    {
        PlayVoiceEvent("pickup_weapon", 1.2f);
    }

    public void PickupArmorEmote()
    {
        PlayVoiceEvent("pickup_armor", 1.2f);
    }

    public void PickupAmmoEmote()
    {
        PlayVoiceEvent("pickup_ammo", .8f);
    }

    public void PickupAmmoLowEmote()
    {
        PlayVoiceEvent("pickup_ammo_low", 1.0f);
    }

    public void HealLowEmote()
    {
        PlayVoiceEvent("heal_low", .3f, true);
    }

    public void HealMediumEmote()
    {
        PlayVoiceEvent("heal_medium", .3f, true);
    }

    public void HealHighEmote()
    {
        PlayVoiceEvent("heal_high", .7f, true);
    }

    public void HitLowEmote()
    {
        StartCoroutine(PlayHitEmote("hit_light"));
    }

    public void HitMediumEmote()
    {
        StartCoroutine(PlayHitEmote("hit_medium"));
    }

    public void HitHardEmote()
    {
        StartCoroutine(PlayHitEmote("hit_hard"));
    }

    public void HitLowHealthEmote()
    {
        PlayVoiceEvent("hit_low_health", .3f, true);
    }

    public void DeathEmote()
    {
        // Breathing stops first because PlayVoiceEvent refuses this line during hurt breathing,
        // and isDead is set only after the call because it would block the death line itself.
        if (isHurtBreathing)
            StopHurtBreathing(true);
        PlayVoiceEvent("death", 2f);
        isDead = true;
    }

    public void ComboSmallEmote()
    {
        PlayVoiceEvent("combo_small", 1f);
    }

    public void ComboMediumEmote()
    {
        PlayVoiceEvent("combo_medium", 1f);
    }

    public void ComboLargeEmote()
    {
        PlayVoiceEvent("combo_large", 1.5f);
    }

    public void EndLevelEmote(bool isEndOfBunker)
    {
        if(isHurtBreathing)
            StopHurtBreathing(true);
        if (!isEndOfBunker)
        {
            PlayVoiceEvent("finish_level", 2f);
        }
        else
        {
            if(sprinting != null) // need to only stop sprinting event 
                sprinting.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);

            // needs a check to see if player is low health
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            Health playerHealth = player.GetComponent<Health>();

            // The low-health cut here is a fifteenth of max, e.g. below 10 of 150, far lower than
            // the one-fifth used for breathing.
            if (playerHealth.currentHealth < playerHealth.maxHealth / 15f)
            {
                PlayVoiceEvent("finish_bunker_low", 3f);
            }
            else
            {
                PlayVoiceEvent("finish_bunker", 3f);
            }
        }
    }

    public void CheckHealthOnInitialize(int curHealth, int maxHealth)
    {
        // Integer division: max 104 gives 20. This check is strict while OnUpdateHealth uses <=,
        // so exactly 20 starts breathing there but not here.
        if (curHealth < (maxHealth / 5))
        {
            OnUpdateHealth(curHealth, maxHealth);
        }
    }

    public void OnUpdateHealth(int curHealth, int maxHealth)
    {
        if (curHealth <= (maxHealth / 5))
        {
            float intensity = 0f;
            // The cast avoids integer division. Above 12% gives intensity 0, above 8% gives 1, and
            // 8% or less gives 2; e.g. 10 of 100 is 0.10, so intensity 1.
            float healthPercentage = (float)curHealth / maxHealth;

            if (healthPercentage > .12f)
            {
                intensity = 0f;
            }
            else if (healthPercentage > .08f)
            {
                intensity = 1f;
            }
            else
            {
                intensity = 2f;
            }
            // StartHurtBreathing ignores calls while a loop runs, so the intensity is fixed when
            // breathing starts.
            StartHurtBreathing(intensity);
        }
        else if (isHurtBreathing == true)
        {
            StopHurtBreathing(true);
        }
    }

    void PlayVoiceEvent(string voiceEventID, float time, bool playOverHurtBreathing = false)
    {
        if(playerID != string.Empty && !isDead && !isTalking)
        {
            // Heal and hit lines pass playOverHurtBreathing so they can still be heard while
            // breathing.
            if (!isHurtBreathing || (isHurtBreathing && playOverHurtBreathing)) 
            {
                audioCon.PlayVoice2d("event:/vo/" + playerID + "/" + voiceEventID);
                // Each accepted line holds the talk lock for its time; other lines in that window
                // are dropped, not queued.
                talkingTimer = time;
                isTalking = true;
            }
        }
    }

    public void StartSprinting()
    {
        // No sprint loop starts during hurt breathing, and each call replaces the instance.
        if (!isHurtBreathing)
        {
            sprinting = soundSystem.GetEvent("event:/vo/" + playerID + "/sprint");
            sprinting.start();
        }
    }

    public void StopSprinting(float intensity)
    {
        if (sprinting != null)
        {
            // Setting end lets the event play its wind-down, and release lets FMOD free the
            // instance once it stops.
            sprinting.setParameterValue("end", intensity);
            sprinting.release();
        }
    }

    public void StartHurtBreathing(float intensity)
    {
        // Once dead, a call becomes an immediate stop instead of starting the loop.
        if (!isDead && !isHurtBreathing)
        {
            if (!isHurtBreathing)
            {
                breathing = soundSystem.GetEvent("event:/vo/" + playerID + "/health_low");
                breathing.setParameterValue("intensity", intensity);

                breathing.start();

                isHurtBreathing = true;
            }

        }
        else if (isDead)
        {
            StopHurtBreathing(true);
        }

    }

    public void StopHurtBreathing(bool immediate = false)
    {

        if (isHurtBreathing)
        {
            // Immediate cuts the sound; otherwise the end parameter lets the event finish. Either
            // way the instance is released and the counter reset, so a new loop gets the full
            // time.
            if (immediate)
            {
                breathing.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
            }
            else
            {
                breathing.setParameterValue("end", 1f);
            }
            breathing.release();
            isHurtBreathing = false;
            hurtBreathingCounter = 0f;
        }
    }


}
