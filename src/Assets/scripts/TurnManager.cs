using UnityEngine;

public class TurnManager : MonoBehaviour {

	private RecruitmentManager recruitementManager;
	private CharacterManager characterManager;
	[System.NonSerialized]
	public int currentDay = 1; // day 1


	// Use this for initialization
	void Awake () {
		recruitementManager = gameObject.GetComponent ("RecruitmentManager") as RecruitmentManager;
		characterManager = gameObject.GetComponent ("CharacterManager") as CharacterManager;
	}

	void Start() {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ProcessTurn() {
		Debug.Log("Process Turn");
		recruitementManager.OnTurnComplete ();
		characterManager.OnBuildingComplete ();
	}
}
