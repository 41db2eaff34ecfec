/*
 * Start loads every prefab under the Weapons and Armor resource folders and keeps only those
 * SimSaveLoad reports as unlocked. It sorts armour into four lists by its body-part string, then
 * fills each of the six current slots from those lists by name from the saved loadout. The list
 * getters hand out the lists themselves, so a caller that changes one changes the armoury. The
 * setters only record a choice, and nothing in this class saves it.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * The bunker's armoury: the unlocked weapons (Weapons/) and armour (Armor/) by slot, and what the runner is equipped with;
 * SimSaveLoad takes the runner's equipment into the run.
 */
public class EquipmentManager : MonoBehaviour
{
	private List<Transform> headArmor = new List<Transform>();
	private List<Transform> handArmor = new List<Transform>();
	private List<Transform> torsoArmor = new List<Transform>();
	private List<Transform> footArmor = new List<Transform>();
	private List<Transform> weapons = new List<Transform>();

	private Transform currentHeadArmor;
	private Transform currentHandArmor;
	private Transform currentTorsoArmor;
	private Transform currentFootArmor;
	private Transform currentWeaponA;
	private Transform currentWeaponB;

	void Start()
	{
		SimSaveLoad saveLoad = GetComponent<SimSaveLoad>();
		foreach (Object weapon in Resources.LoadAll("Weapons", typeof(Transform)))
		{
			if (!saveLoad.GetItemLocked(weapon.name))
			{
				// Goes through AddToWeapons, so a prefab is listed at most once.
				AddToWeapons((Transform)weapon);
			}
		}
		foreach (Object armor in Resources.LoadAll("Armor", typeof(Transform)))
		{
			Transform t = (Transform)armor;
			if (saveLoad.GetItemLocked(t.name))
			{
				continue;
			}
			string bodyPart = t.GetComponent<ArmorAttributes>().GetArmorBodyPart();
			if (bodyPart == "Head") headArmor.Add(t);
			else if (bodyPart == "Hand") handArmor.Add(t);
			else if (bodyPart == "Torso") torsoArmor.Add(t);
			else if (bodyPart == "Foot") footArmor.Add(t);
		}
		//the loadout SimSaveLoad kept, of what is still unlocked
		string[] loadout = (PlayerPrefs.GetString("Loadout") + "|||||").Split('|');
		// The appended bars make sure at least six fields exist, so loadout[0] to loadout[5] stay
		// in range. An empty saved string becomes "|||||", six blanks, and leaves every slot null.
		// A name that is locked, missing or blank finds nothing and leaves its slot null.
		currentHeadArmor = headArmor.Find(t => t.name == loadout[0]);
		currentHandArmor = handArmor.Find(t => t.name == loadout[1]);
		currentTorsoArmor = torsoArmor.Find(t => t.name == loadout[2]);
		currentFootArmor = footArmor.Find(t => t.name == loadout[3]);
		currentWeaponA = weapons.Find(t => t.name == loadout[4]);
		currentWeaponB = weapons.Find(t => t.name == loadout[5]);
	}

	public List<Transform> GetHeadArmor() { return headArmor; }
	public List<Transform> GetHandArmor() { return handArmor; }
	public List<Transform> GetTorsoArmor() { return torsoArmor; }
	public List<Transform> GetFootArmor() { return footArmor; }
	public List<Transform> GetWeapons() { return weapons; }

	/// <summary>
	/// A prefab already in the list is ignored, so adding the same weapon twice keeps one entry.
	/// </summary>
	public void AddToWeapons(Transform weapon)
	{
		if (!weapons.Contains(weapon))
		{
			weapons.Add(weapon);
		}
	}

	public Transform GetCurrentHeadArmor() { return currentHeadArmor; }
	public Transform GetCurrentHandArmor() { return currentHandArmor; }
	public Transform GetCurrentTorsoArmor() { return currentTorsoArmor; }
	public Transform GetCurrentFootArmor() { return currentFootArmor; }
	public Transform GetCurrentWeaponA() { return currentWeaponA; }
	public Transform GetCurrentWeaponB() { return currentWeaponB; }

	/// <summary>
	/// These accept any Transform, null included, with no check of slot, body part or unlock state.
	/// </summary>
	public void SetCurrentHeadArmor(Transform t) { currentHeadArmor = t; }
	public void SetCurrentHandArmor(Transform t) { currentHandArmor = t; }
	public void SetCurrentTorsoArmor(Transform t) { currentTorsoArmor = t; }
	public void SetCurrentFootArmor(Transform t) { currentFootArmor = t; }
	public void SetCurrentWeaponA(Transform t) { currentWeaponA = t; }
	public void SetCurrentWeaponB(Transform t) { currentWeaponB = t; }
}
