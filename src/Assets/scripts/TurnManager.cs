/*
 * Advances the game by one turn by notifying two sibling managers, which are cached in Awake.
 */
using UnityEngine;

public class TurnManager : MonoBehaviour {

	private RecruitmentManager recruitmentManager;
	private CharacterManager characterManager;
	/// <summary>
	/// NonSerialized keeps the inspector and scene from saving this, so every run starts at day 1.
	/// </summary>
	[System.NonSerialized]
	public int currentDay = 1; // day 1


	// Use this for initialization
	void Awake () {
		recruitmentManager = gameObject.GetComponent ("RecruitmentManager") as RecruitmentManager;
		characterManager = gameObject.GetComponent ("CharacterManager") as CharacterManager;
	}

	void Start() {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Recruitment is told first, then buildings; both cached managers must exist or the call
	/// fails.
	/// </summary>
	public void ProcessTurn() {
		Debug.Log("Process Turn");
		recruitmentManager.OnTurnComplete ();
		characterManager.OnBuildingComplete ();
	}
}
