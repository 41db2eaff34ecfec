/*
 * Builds the upgrade choice menu. It loads upgrade prefabs from Resources, picks one random
 * upgrade type, keeps the upgrades of that type whose names are not in pastUpgrades, then fills
 * the buttons with two fixed prefabs plus random picks. Each button shows the name, description
 * and sprite of its upgrade. OnButton1–5 mark an upgrade as selected, and Next forwards its name
 * through SetUpgrade, saves prefs and loads Gameplay.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class UpgradeMenuControl : MonoBehaviour {

	public Transform[] upgradeButtons;
	public string[] upgradeType;

	public Transform increaseMaxHealthPrefab;
	public Transform maxStatsPrefab;

	List<Transform> upgrades;
	List<string> pastUpgrades;

	string currentUpgradeType;
	string currentUpgradeSelected;

	bool upgradeSelected;
	
	// Use this for initialization
	void Start () {
		// The list is created before the broadcast below so that AddToUpgradeList, a message
		// target, has a list to append to.
		pastUpgrades = new List<string>();
		SendMessage("LoadUpgrades");
		Screen.showCursor = true;
		Screen.lockCursor = false;

		// Each step reads the list the previous step left in upgrades: first all loaded prefabs,
		// then the filtered pool, then the final button set.
		LoadUpgrades();
		DecideUpgradeType();
		FilterUpgrades();
		ChooseUpgrades();
		DisplayUpgrades();
	}
	
	// Update is called once per frame
	void Update () {
		for (int i = 0; i < upgradeButtons.Length; i ++) {
		}
	}

	void CheckButtonState(int i) {
		UIButton button = upgradeButtons[i].GetComponentInChildren<UIButton>();
		if (button.controlState.ToString() == "OVER") {
		}
	}

	void LoadUpgrades() {
		upgrades = new List<Transform>();
		foreach (Transform loadedUpgrade in Resources.LoadAll("Upgrades", typeof(Transform))) {
			upgrades.Add(loadedUpgrade);
		}	
	}

	void DecideUpgradeType() {
		// The integer Random.Range excludes its maximum, so with three types i is 0, 1 or 2.
		int i = Random.Range(0, upgradeType.Length);
		currentUpgradeType = upgradeType[i];
	}

	void FilterUpgrades () {
		List<Transform> upgradesAfterFilter = new List<Transform>();
		foreach (Transform upgrade in upgrades) {
			Upgrade upgradeScript = upgrade.GetComponent<Upgrade>();
			string upgradeType = upgradeScript.upgradeType.ToString();
			// The component's type value is compared as text against the type picked for this
			// menu.
			if (upgradeType == currentUpgradeType) {
				if (pastUpgrades.Count > 0) {
					bool passedUpgrade = false;
					// A name match at any position in pastUpgrades excludes the upgrade from the
					// pool.
					for (int i = 0; i < pastUpgrades.Count; i ++) {
						if (upgrade.name == pastUpgrades[i]) {
							passedUpgrade = true;
						}
					}
					if(passedUpgrade == false) {
						upgradesAfterFilter.Add(upgrade);	
					}
				} else {
						upgradesAfterFilter.Add(upgrade);	
				}
			}
		}
		upgrades = upgradesAfterFilter;
	}

	void ChooseUpgrades () {
		List<Transform> chosenUpgrades = new List<Transform>();
		// The first two buttons always get these prefabs. Removing them from the pool stops the
		// random loop from drawing them again, and Remove does nothing if they were already
		// filtered out.
		chosenUpgrades.Add(increaseMaxHealthPrefab);
		upgrades.Remove(increaseMaxHealthPrefab);
		
		chosenUpgrades.Add(maxStatsPrefab);
		upgrades.Remove(maxStatsPrefab);
		
		// Fills the remaining buttons: with five buttons this makes three draws, and each drawn
		// upgrade is removed so none repeats.
		for (int i = 0; i < upgradeButtons.Length-2; i ++) {
			int j = Random.Range(0, upgrades.Count);
			chosenUpgrades.Add(upgrades[j]);
			upgrades.Remove(upgrades[j]);
		}
		upgrades = chosenUpgrades;
	}

	void DisplayUpgrades () {
		// Button i shows upgrades[i], so button order follows the order of the chosen list.
		for (int i = 0; i < upgrades.Count; i ++) {
			Upgrade upgradeScript = upgrades[i].GetComponent<Upgrade>();
			SpriteText uName = upgradeButtons[i].transform.Find("UpgradeNameText").GetComponent<SpriteText>();
			SpriteText description = upgradeButtons[i].transform.Find("Description Text").GetComponent<SpriteText>();
			uName.Text = upgradeScript.uName;
			description.Text = upgradeScript.description;
			string spriteName = upgradeScript.spriteName;
			PackedSprite packedSprite = upgradeButtons[i].GetComponent<PackedSprite>();
			packedSprite.PlayAnim(spriteName);
		}
	}

	void AddToUpgradeList (string s) {
		pastUpgrades.Add(s);
	}

	void OnButton1 () {
		SetUpgradeSelected(0);
	}

	void OnButton2 () {
		SetUpgradeSelected(1);
	}

	void OnButton3 () {
		SetUpgradeSelected(2);
	}

	void OnButton4 () {
		SetUpgradeSelected(3);
	}

	void OnButton5 () {
		SetUpgradeSelected(4);
	}

	void SetUpgradeSelected (int i) {
		// Redrawing first resets the animation on every button, so only the clicked button ends up
		// playing Selected.
		DisplayUpgrades();
		currentUpgradeSelected = upgrades[i].name;
		PackedSprite packedSprite = upgradeButtons[i].GetComponent<PackedSprite>();
		packedSprite.PlayAnim("Selected");
		upgradeSelected = true;
	}

	void Next () {
		if (upgradeSelected == true) {
			// Nothing happens until a button click has set upgradeSelected.
			SendMessage("SetUpgrade", currentUpgradeSelected);
			GameObject.FindGameObjectWithTag("GameControl").GetComponent<SaveGameManager>().SavePrefs();
			Application.LoadLevel("Gameplay");
		}
	}
}
