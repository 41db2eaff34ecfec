/*
 * Loads levelName, MainMenu by default, whenever Escape is pressed.
 */
using UnityEngine;

public class EscToLoadLevel : MonoBehaviour {
	
	public string levelName = "MainMenu";
	
	void Start() {}
	
	void Update() {
		if ( Input.GetKeyDown(KeyCode.Escape) ) {
			Application.LoadLevel(levelName);
		}
	}
}
