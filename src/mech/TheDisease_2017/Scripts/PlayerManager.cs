using UnityEngine;

public class PlayerManager : MonoBehaviour {


	/// <summary>
	/// Needs an object tagged GameControl that carries a SaveGameManager.
	/// </summary>
	void Start () {
        //find GameController
        GameObject gameControlObj = GameObject.FindGameObjectWithTag("GameControl");
        //get save game manager
        SaveGameManager saveScript = gameControlObj.GetComponent<SaveGameManager>();
        //load saved data
        saveScript.LoadPrefs();
	}
}
