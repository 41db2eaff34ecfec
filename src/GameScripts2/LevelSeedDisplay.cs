/*
 * Shows the world generation seed in this object's Text one second after start, read from
 * MapGeneration on the "world" object; clears the text when that component is missing and leaves
 * it unchanged when "world" is absent.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelSeedDisplay : MonoBehaviour {

	public Text worldSeedText;

	// Use this for initialization
	void Start () {

		StartCoroutine(SetSeedText());

	}

	IEnumerator SetSeedText(){

		yield return new WaitForSeconds(1.0f);

		worldSeedText = GetComponent<Text>();
		GameObject _worldGO = GameObject.Find("world");
		
		if(_worldGO != null){
			MapGeneration _mg = _worldGO.GetComponent<MapGeneration>();
			
			if(_mg != null){
				string _seed = _mg.GetWorldSeed().ToString();
				worldSeedText.text = "World Gen Seed: " + _seed;
			}
			else{
				//not generating procedurally
				worldSeedText.text = string.Empty;
			}

	}



	}


}
