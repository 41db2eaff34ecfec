using UnityEngine;

// On the player: the armour worn on each body part (what the runner was equipped with in the bunker, then what is picked up),
// and the protection it gives, in percent.
public class ArmorManager : MonoBehaviour {

	public Transform currHeadArmorPrefab;
	public Transform currHandArmorPrefab;
	public Transform currTorsoArmorPrefab;
	public Transform currFootArmorPrefab;

	void Start () {
		GameObject gameControl = GameObject.Find("GameControl");
		SimSaveLoad saveLoad = gameControl.GetComponent<SimSaveLoad>();
		currHeadArmorPrefab = LoadArmor(saveLoad.GetHeadArmor(), currHeadArmorPrefab);
		currHandArmorPrefab = LoadArmor(saveLoad.GetHandArmor(), currHandArmorPrefab);
		currTorsoArmorPrefab = LoadArmor(saveLoad.GetTorsoArmor(), currTorsoArmorPrefab);
		currFootArmorPrefab = LoadArmor(saveLoad.GetFootArmor(), currFootArmorPrefab);
	}

	private Transform LoadArmor(string armorName, Transform current) {
		GameObject armor = Resources.Load("Armor/" + armorName) as GameObject;
		return armorName != string.Empty && armor != null ? armor.transform : current;
	}

	public Transform GetHeadArmor() { return currHeadArmorPrefab; }
	public Transform GetHandArmor() { return currHandArmorPrefab; }
	public Transform GetTorsoArmor() { return currTorsoArmorPrefab; }
	public Transform GetFootArmor() { return currFootArmorPrefab; }

	//The new piece is worn; the one it replaces is left where the new one lay
	public void PickupArmor(Transform armorPrefab, Vector3 position) {
		string bodyPart = armorPrefab.GetComponent<ArmorAttributes>().GetArmorBodyPart();
		Transform old = null;
		if (bodyPart == "Head") { old = currHeadArmorPrefab; currHeadArmorPrefab = armorPrefab; }
		else if (bodyPart == "Hand") { old = currHandArmorPrefab; currHandArmorPrefab = armorPrefab; }
		else if (bodyPart == "Torso") { old = currTorsoArmorPrefab; currTorsoArmorPrefab = armorPrefab; }
		else if (bodyPart == "Foot") { old = currFootArmorPrefab; currFootArmorPrefab = armorPrefab; }
		if (old != null && Resources.Load("Drops/" + old.name) != null) {
			Instantiate(Resources.Load("Drops/" + old.name), position, Quaternion.identity);
		}
		GetComponent<CharacterVoiceController>().PickupArmorEmote();
	}

	//Worn armour stops bullets: the ballistic protection of each piece adds up, to 100 at most
	public float GetProtection(string damageType) {
		if (damageType != "Handgun" && damageType != "Rifle" && damageType != "AutomaticRifle" && damageType != "Shotgun" && damageType != "Ballistic") {
			return 0;
		}
		float protection = 0;
		foreach (Transform piece in new Transform[] { currHeadArmorPrefab, currHandArmorPrefab, currTorsoArmorPrefab, currFootArmorPrefab }) {
			if (piece != null) {
				protection += piece.GetComponent<ArmorAttributes>().ballisticProtection;
			}
		}
		return Mathf.Min(protection, 100);
	}
}
