/*
 * Each completed turn raises the recruitment odds and, while the bunker is below its max
 * population, rolls for a new member. A recruit adds a character, refreshes the GUI and resets the
 * odds. Start must run before OnTurnComplete, because it fetches both managers from the same
 * GameObject.
 */
using UnityEngine;

public class RecruitmentManager : MonoBehaviour
{
    public float recruitmentOdds = 10f;
    public float startingRecruitmentOdds = 10f;
    public float onTurnOddsIncrement = 2f;

    private CharacterManager characterManager;
    private BunkerAttributes bunkerAttribs;

  	void Start ()
    {
        characterManager = gameObject.GetComponent<CharacterManager>();
        bunkerAttribs = gameObject.GetComponent<BunkerAttributes>();
    }
	
  	void Update ()
    {
	
	}

    public void OnTurnComplete()
    {
        IncreaseRecruitmentOdds(onTurnOddsIncrement);
        CheckForRecruitment();
    }

    public void IncreaseRecruitmentOdds(float f)
    {
        recruitmentOdds += f;
    }

    void CheckForRecruitment()
    {
        int currentCount = characterManager.GetCurrentCharacterCount();
        int maxMembers = bunkerAttribs.maxPopulation;

        if (currentCount < maxMembers)
        {
            // The integer Range gives 0 to 99, so odds of 12 mean 12 winning values, a 12% chance.
            // The odds keep climbing each turn until someone joins.
            float generatedNumber = Random.Range(0, 100);

            if (generatedNumber < recruitmentOdds && characterManager.GetCurrentCharacterCount() < bunkerAttribs.maxPopulation)
            {
                RecruitPunk();
            }
        }
    }

    void RecruitPunk()
    {
        characterManager.AddPunk();
        characterManager.UpdateGUI();
        ResetRecruitmentOdds();
    }

    void ResetRecruitmentOdds()
    {
        recruitmentOdds = startingRecruitmentOdds;
    }

    public float GetRecruitmentOdds()
    {
        return recruitmentOdds;
    }

    public void SetRecruitmentOdds(float f)
    {
        recruitmentOdds = f;
    }
}
