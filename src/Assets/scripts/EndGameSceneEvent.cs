/*
 * On scene start, reports a "Victory" analytics event that records the run's loadout. The main and
 * alt weapons, all four armor slots and the current runner's name are read from a sibling
 * SimSaveLoad and sent as string parameters.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Cloud.Analytics;

public class EndGameSceneEvent : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// fire an analytic event here if the play wins.

		SimSaveLoad saveLoad = GetComponent ("SimSaveLoad") as SimSaveLoad;

		// Each getter's return value is sent as is under the key added below, so every parameter
		// value is a string.
		string mainWeapon = saveLoad.GetCurrentWeapon();
		string altWeapon = saveLoad.GetAltWeapon ();
		string headArmorName = saveLoad.GetHeadArmor();
		string handArmorName = saveLoad.GetHandArmor();
		string torsoArmorName = saveLoad.GetTorsoArmor();
		string feetArmorName = saveLoad.GetFootArmor();
		string leader = saveLoad.GetCurrentRunnerName();
		string eventName = "Victory";
		Dictionary<string, object> eventParameters = new Dictionary<string, object>();
		eventParameters.Add("currentWeapon", mainWeapon);
		eventParameters.Add("altWeapon", altWeapon);
		eventParameters.Add("headArmor", headArmorName);
		eventParameters.Add("handArmor", handArmorName);
		eventParameters.Add("torsoArmor", torsoArmorName);
		eventParameters.Add("footArmor", feetArmorName);
		eventParameters.Add("currentPunk", leader);
		UnityAnalytics.CustomEvent(eventName, eventParameters);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
