using UnityEngine;

/// <summary>
/// Inspector data for one bunker: floors, level seeds, difficulty, and the bunkers that unlock it.
/// </summary>
public class CorpBunkerAttributes : MonoBehaviour {

    public Transform[] unlockBunkers; //	reference to other buildings to unlock - the order of these arrays matter, for each building assigned, each floor matches the index if not -1
    public string bunkerName;
    public Transform[] potentialLevelTypes;
    public Transform[] floors; //	needs to be fully expanded - if value is -1, do not expand outward (essentially the map begins on this building), there should only be one level of -1, normal is 1
    public int[] levelSeeds; //	this is the list of levels
    public int numberOfFloors; //	overall number of floors
    public bool isLocked = false;
    public bool isCompleted = false;
    public int baseDifficultyLevel = 1;
    public bool isLastBunker = false;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Completing any single listed bunker unlocks this one, and null entries are skipped. This
    /// only ever clears isLocked and never sets it.
    /// </summary>
    public void CheckForUnlock()
    {
        //	check the status of the bunkers that unlock this bunker
        for (int i = 0; i < unlockBunkers.Length; i++)
        {
            if (unlockBunkers[i] != null)
            {
                CorpBunkerAttributes cba = unlockBunkers[i].GetComponent<CorpBunkerAttributes>();
                if (cba.isCompleted == true)
                {
                    isLocked = false;
                }
            }
        }
    }
}
