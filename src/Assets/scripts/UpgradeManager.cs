using UnityEngine;

public class UpgradeManager : MonoBehaviour {

	GameObject player;
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Loads the prefab from Resources/Upgrades/&lt;s&gt; and finds the player by tag on every
	/// call.
	/// </summary>
	void SetUpgrade(string s) {
		// set player
		player = GameObject.FindGameObjectWithTag ("Player");

		string path = "Upgrades/" + s;

		GameObject resource = (GameObject)Resources.Load(path);
		Upgrade upgrade = resource.GetComponent("Upgrade") as Upgrade;

		// call corresponding functions in Characters Class
		SetAttribute(upgrade.aC_1.ToString (), upgrade.change1_effect);
		SetAttribute(upgrade.aC_2.ToString (), upgrade.change2_effect);
		SetAttribute(upgrade.aC_3.ToString (), upgrade.change3_effect);
	}

	void SetAttribute(string ac, float f) {
		if (ac != "_none") {
			// By default Unity's SendMessage logs an error when no component on the player has a
			// matching method.
			player.SendMessage (ac, f);
		}
	}
}
