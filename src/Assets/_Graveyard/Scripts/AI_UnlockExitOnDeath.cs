/*
 * Tells the exit elevator door when an enemy placed in the final room dies.
 */
using UnityEngine;

public class AI_UnlockExitOnDeath : MonoBehaviour {

	private DoorControlElevator doorConElevator;
	private AI_PlacementVars placementVars;
	private bool isDead = false;

	// Use this for initialization
	void Start () {
		GameObject[] gos = GameObject.FindGameObjectsWithTag("DoorElevator");
		
		foreach(GameObject go in gos)
		{
			if(go.GetComponent<DoorControlElevator>())
			{
				DoorControlElevator doorCon = go.GetComponent<DoorControlElevator>();
				
				if(doorCon.isExit)
				{
					// With several exit doors, the last one found is kept.
					doorConElevator = go.GetComponent<DoorControlElevator>();
				}
			}
		}

		placementVars = GetComponent<AI_PlacementVars>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void OnDeath () {
		
		if(doorConElevator != null)
		{
			if(placementVars.GetIsInFinalRoom() && !isDead)
			{
				doorConElevator.OnLastRoomEnemyDeath();
			}
		}
		
		// Set after the check, so only the first OnDeath can notify the door.
		isDead = true;	
	}
}
