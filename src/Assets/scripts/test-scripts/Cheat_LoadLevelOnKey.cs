/*
 * Pressing 1 loads levelName after a two-second wait, but only if the CheatsActive on this object
 * reports cheats active. Only one attempt is made.
 */
using UnityEngine;
using System.Collections;

public class Cheat_LoadLevelOnKey : MonoBehaviour {

	public string levelName;
	bool loadStarted = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Alpha1) && !loadStarted) {
			StartCoroutine(StartLoadLevel());
		}
	}

	IEnumerator StartLoadLevel() {
		loadStarted = true;
		yield return new WaitForSeconds(2.0f);
		CheatsActive cheats = this.gameObject.GetComponent<CheatsActive>();
		if (cheats.GetCheatsActive()) {
			Application.LoadLevel(levelName);
		}
	}
}
