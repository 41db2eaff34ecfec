/*
 * Counts kills made in quick succession and pays out when the streak lapses. AddKill raises the
 * count and restarts the timer, and FixedUpdate advances the timer while a streak is open. Once
 * more than comboTimeWindow seconds pass without a kill, EndCombo runs. Only streaks of two or
 * more earn a GUI counter, optional healing and a sized sound, and then the count resets.
 */
using UnityEngine;

public class ComboManager : MonoBehaviour
{
    private int currentComboCount;
    private float currentComboTimer;
    private float comboTimeWindow = 1.4f;
    public string smallComboSoundID;
    public string medComboSoundID;
    public string largeComboSoundID;

    private GUIController guiCon;
    private int healingMultiplier;
    private Health playerHealth;
    private CharacterVoiceController voiceCon;
    private PlayerAudioController audioCon;

    // Use this for initialization
    void Awake()
    {
        voiceCon = GetComponent<CharacterVoiceController>();
        audioCon = GetComponent<PlayerAudioController>();
        GameObject guiController = GameObject.Find("GUIControl");
        guiCon = guiController.GetComponent<GUIController>();
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void FixedUpdate()
    {
        // The player's Health is found by tag on the first physics step, before any combo can end.
        if (playerHealth == null)
        {
            GameObject playerGameObject = GameObject.FindGameObjectWithTag("Player");
            playerHealth = playerGameObject.GetComponent<Health>();
        }

        if (currentComboCount > 0)
        {
            currentComboTimer += Time.deltaTime;
        }

        // Outside a streak the timer stays at 0, so this fires only for an open streak.
        if (currentComboTimer > comboTimeWindow)
        {
            EndCombo();
        }
    }

    void EndCombo()
    {
        if (currentComboCount > 1)
        {
            UpdateComboGUI();

            if (healingMultiplier > 0)
            {
                HealAfterCombo(currentComboCount);
            }

            // More than 7 kills is large, 5 to 7 is medium, and 2 to 4 is small; the small tier
            // has no voice line.
            if (currentComboCount > 7)
            {
                audioCon.PlayOneShot2D(largeComboSoundID);
                voiceCon.ComboLargeEmote();
            }
            else if (currentComboCount > 4)
            {
                audioCon.PlayOneShot2D(medComboSoundID);
                voiceCon.ComboMediumEmote();
            }
            else
            {
                audioCon.PlayOneShot2D(smallComboSoundID);
            }

        }

        currentComboCount = 0;
        currentComboTimer = 0;
    }

    public void AddKill()
    {
        currentComboTimer = 0;
        currentComboCount++;
    }

    void HealAfterCombo(int i)
    {
        // Healing grows with streak length: 6 kills with multiplier 2 restores 12 health.
        int recovered = i * healingMultiplier;
        playerHealth.ChangeCurHealth(recovered);
        guiCon.OnHealEvent(recovered);
    }

    void UpdateComboGUI()
    {
        guiCon.UpdateComboCounterText(currentComboCount);
    }

    /// <summary>
    /// Zero or less turns combo healing off, since EndCombo heals only when this is above 0.
    /// </summary>
    public void SetHealOnComboMultiplier(int i)
    {
        healingMultiplier = i;
    }


}
