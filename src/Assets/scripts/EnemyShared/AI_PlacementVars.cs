/*
 * Holds inspector settings for placing an enemy: level types, difficulty ranking, level range,
 * boss levels and first-room eligibility, plus a runtime final-room flag.
 */
using UnityEngine;

public class AI_PlacementVars : MonoBehaviour {
    public enum LevelTypes
    {
        All,
        Medical,
        Offices,
        Research,
        Security
    };
    public LevelTypes[] appearsOnLevel;

    public int difRanking = 1;
    public int maxLevel = 5;
    public int minLevel;
    public bool placeInFirstRoom = true;

    public bool isBoss;
    public int[] bossOnLevels;
    /// <summary>
    /// Private, so Unity does not serialize it; it is only set at runtime through SetIsInFinalRoom.
    /// </summary>
    bool isInFinalRoom;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetIsInFinalRoom(bool b)
    {
        isInFinalRoom = b;
    }
    public bool GetIsInFinalRoom()
    {
        return isInFinalRoom;
    }
}
