/*
 * Handles a pickup lying in the world: health, ammo, armor, weapons, creds or tech. While the
 * player stands in its trigger, OnTriggerStay calls SetPickup once per visit. SetPickup either
 * applies the pickup straight away or, for a contested weapon or armor, arms a flag and shows an
 * info popup. Update then completes that pickup when the PickupWeapon button is pressed.
 * FixedUpdate clears the flags and the popup shortly after the player stops touching the trigger.
 * Every completed pickup shows GUI text, plays a sound and sends OnDeath, which destroys the
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Drop : MonoBehaviour 
{
	public int weight = 10; 

	public enum PType
	{
		Health,
		Ammo,
		Armor,
		Weapon,
		Item,
		Creds,
		Tech
	}
	public PType pType;

	public Transform itemPrefab; // if you pickup a weapon, it becomes this weapon... can be armor too

	/// <summary>
	/// dropWeightByLevel and weight are not read in this class.
	/// </summary>
	public int[] dropWeightByLevel; // sets which drops have the biggest chance of dropping in each level

	public int currentAmmo = 5;
	public int pickupAmmo = 2;
	public float pickupValue;
	public string pickupName = string.Empty;
	public string pickupSoundFX = string.Empty;

	/// <summary>
	/// This is the grace period, in seconds, after the last OnTriggerStay before the drop treats
	/// the player as gone.
	/// </summary>
	private float waitTime = 0.05f;

	private Transform tempWeapon;

	private WeaponAttributes weaponAttributes;

	private bool canPickupWeapon = false;
	private bool canPickupArmor = false;

	private Collider player;

	private GameObject guiControl;
	private GUIController guiController;

	private bool isActive = false;
	private float activeTime = 0;

	private float delayBeforePickupTimer = 0;

	void Awake()
	{
		// get referencs to gui elements
		guiControl = GameObject.Find("GUIControl");
		guiController = guiControl.GetComponent<GUIController>();

		// if it's a weapon... create a weapon to get weapon attributes (since prefab's attributes can't be trusted)
		if (pType == Drop.PType.Weapon)
		{
			// A live instance is made so that its WeaponAttributes, including currAmmo, can be
			// read. It is destroyed when either weapon pickup completes.
			tempWeapon = (Transform)Instantiate(itemPrefab);
			weaponAttributes = tempWeapon.GetComponent<WeaponAttributes>();
			StartCoroutine(Activate());
		}
	}

	void Start () 
	{
		// if item prefab is a weapon, set the correct ammo
		if (itemPrefab != null && itemPrefab.GetComponent<WeaponAttributes>())
		{
			// The drop starts with the ammo of the temporary weapon instance made in Awake.
			currentAmmo = weaponAttributes.currAmmo;
		}
	}

	void Update()
	{ 
		if(!isPaused)
		{
			// if you want the weapon or armor, do this..
			if (Input.GetButtonDown("PickupWeapon"))
			{
				if (canPickupWeapon)
				{
					// Weapon takes priority over armor. Only one of these flags is expected to be
					// set for a given drop type.
					PickupWeapon();
				}
				else if (canPickupArmor)
				{
					PickupArmor();
				}
			}
			
			delayBeforePickupTimer += Time.deltaTime;
		}
	}

	private bool isPaused = false;
	public void SetIsPaused(bool b){isPaused = b;}

	// default wait timer
	void FixedUpdate()
	{
		if(!isPaused && isActive)
		{
			activeTime += (Time.deltaTime);
			// OnTriggerStay zeroes activeTime every physics step while the player overlaps. This
			// therefore fires about 0.05 s after the player leaves, and resetting isActive lets
			// the next visit call SetPickup again.
			if (activeTime > waitTime)
			{
				isActive = false;
				ClearPickup();
			}
		}
	}

	void OnTriggerStay(Collider other)
	{
		if (other.tag =="Player")
		{
			activeTime = 0;
			if (!isActive)
			{
				// isActive stays true as long as the player remains inside, so SetPickup runs only
				// once per visit, not every step.
				isActive = true;
				SetPickup(other);
			}
		}
	}
	
	// When player is within trigger - SetPickup sets the pickup the player can do and 
	// based on what they want to pickup, will call GUIController to display  image+info that pickup
	private void SetPickup(Collider other)
	{
		string s = string.Empty;
		string pickupAmount = pickupValue.ToString();
		bool isGettingUpgrade = false;

		WeaponManager wm = other.GetComponent<WeaponManager>();
		
		switch (pType)
		{
			case PType.Health:
			{
				Health h = other.GetComponent<Health>();
				// At full health the switch breaks with isGettingUpgrade still false, so the drop
				// stays in the world.
				if (h.currentHealth == h.maxHealth)
				{
					// don't pick up health if already at full health
					break;
				}

				float healthToAdd = pickupValue;
				if (h.pickupHealthModifier > 1)
				{
					// The modifier is a percentage bonus that only applies above 1. For example, a
					// value of 20 with a modifier of 25 gives 20 + 5 = 25.
					healthToAdd = pickupValue + pickupValue * (h.pickupHealthModifier * 0.01f);
				}

				pickupAmount = ((int)healthToAdd).ToString();
				other.SendMessage("ChangeCurHealth", healthToAdd);
				other.SendMessage("PickUp", healthToAdd);
				s = "health";
				isGettingUpgrade = true;
				break;
			}
			case PType.Ammo:
			{
                bool canPickupAmmo = false;

                if (wm.currWeaponAtt.currAmmo < wm.currWeaponAtt.maxAmmo)
                {
                    canPickupAmmo = true;
                    // Ammo granted = the weapon's pickupAmmo × pickupValue × (100 +
                    // ammoPickupModifier)%, truncated. For example, 10 × 1 × 1.5 gives 15.
                    int t = (int)(wm.currWeaponAtt.pickupAmmo * pickupValue * ((wm.ammoPickupModifier + 100) * 0.01f));
                    pickupAmount = t.ToString();
                    s = wm.currWeaponAtt.wName + " ammo";
                    other.SendMessage("ChangeCurrentAmmo", t);
                    other.SendMessage("PickUp", pickupValue);
                    isGettingUpgrade = true;
                }

                // The alternate weapon is only refilled when the current weapon was already full,
                // and the check is skipped when there is no alternate.
                if (wm.altWeaponAtt == null) { break; }
                if (!canPickupAmmo && wm.altWeaponAtt.currAmmo < wm.altWeaponAtt.maxAmmo)
				{
                    int t = (int)(wm.altWeaponAtt.pickupAmmo * pickupValue * ((wm.ammoPickupModifier + 100) * 0.01f));
                    pickupAmount = t.ToString();
					s = wm.altWeaponAtt.wName + " ammo";
					other.SendMessage("ChangeAltAmmo", t);
                    other.SendMessage("PickUp", pickupValue);
					isGettingUpgrade = true;
				}
				break;
			}
			case PType.Armor:
				ArmorManager am = other.GetComponent<ArmorManager>();
				ArmorAttributes at = itemPrefab.GetComponent<ArmorAttributes>();
				player = other;

				// if these part's are empty... go ahead and just pickup
				if ((am.currTorsoArmorPrefab == null && at.armorBodyPart.ToString() == "Torso") ||
				    (am.currHeadArmorPrefab == null && at.armorBodyPart.ToString() == "Head") ||
				    (am.currHandArmorPrefab == null && at.armorBodyPart.ToString() == "Hand") ||
				    (am.currFootArmorPrefab == null && at.armorBodyPart.ToString() == "Foot"))
				{
					// An empty slot is filled at once. An occupied slot instead waits for the
					// button so the player can compare the two in the popup.
					PickupArmor();
				}
				else
				{
					canPickupArmor = true;
					guiControl.SendMessage("SetPickupName", at.armorName);
					ActivateInfoPopup(other);
				}
				break;
			case PType.Weapon:
				if (!wm.GetHasAltWeapon() && wm.GetCanCarry2Weapons())
				{
					player = other;
					// With a free second slot, the weapon is taken automatically as the alternate.
					PickupAlternateWeapon();
				}
				else if (isActive)
				{
					// Before offering a swap, matching ammo (same damage type, not full) is pulled
					// from the drop into the current weapon, or else into the alternate.
					if (wm.currWeaponAtt.damageType.ToString() == weaponAttributes.damageType.ToString() &&
					    wm.currWeaponAtt.currAmmo < wm.currWeaponAtt.maxAmmo)
					{
						PickupAmmo(other, currentAmmo);
					}
					else if (wm.GetHasAltWeapon() &&
					         wm.altWeaponAtt.damageType.ToString() == weaponAttributes.damageType.ToString() &&
							    wm.altWeaponAtt.currAmmo < wm.altWeaponAtt.maxAmmo)
					{
						PickupAmmo(other, currentAmmo);
					}
					canPickupWeapon = true;
					player = other;
					guiControl.SendMessage("SetPickupName", weaponAttributes.wName);
					guiController.SetPickupDescription(weaponAttributes.GetWeaponDescription());
					ActivateInfoPopup(other);
				}
				break;
			case PType.Creds:
			{
				PlayerInventory pi = other.GetComponent<PlayerInventory>();
					// The bonus is written back into pickupValue and rounded up, so 10 with a 15%
					// modifier becomes ceil(11.5) = 12. Display and destruction happen in
					// PickupResources, not in the isGettingUpgrade block.
					pickupValue = Mathf.CeilToInt(pickupValue + pickupValue * (pi.credsPickupModifier * 0.01f));
				other.SendMessage("PickUp", pickupValue);
				PickupResources(other);
				break;
				}					
			case PType.Tech:
				{
				PlayerInventory pi = other.GetComponent<PlayerInventory>();
				pickupValue = Mathf.CeilToInt(pickupValue + pickupValue * (pi.techPickupModifier * 0.01f));
				other.SendMessage("PickUp", pickupValue);
				PickupResources(other);
				break;
			}
		}
		if (isGettingUpgrade)
		{
			guiControl.SendMessage("PickupDisplay", "+ " + pickupAmount + " " + s);
			PlayPickupSound();
			// SendMessage reaches this component's private OnDeath, which removes the shadow,
			// plays the vanish sound and destroys the drop.
			SendMessage("OnDeath", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// This waits 0.05 s, then yields on _sync, which holds while the game is paused and ends at
	/// the end of a frame, before marking the drop active.
	/// </summary>
	private IEnumerator Activate() // need to wait some frames after dropping an item before pickup
	{
		yield return new WaitForSeconds(0.05f);
		yield return _sync();
		isActive = true;
	}

	private void PickupResources(Collider other)
	{
		PlayerInventory pi = other.transform.GetComponent<PlayerInventory>();

		switch (pType)
		{
			case PType.Creds:
				// pickupValue already includes the modifier applied in SetPickup.
				pi.ChangeCredsInventory((int)pickupValue);
				break;
			case PType.Tech:
				pi.ChangeTechInventory((int)pickupValue);
				break;
		}
		guiControl.SendMessage("PickupDisplay", "+ " + pickupValue.ToString() + " " + pickupName);
		PlayPickupSound();
		SendMessage("OnDeath", SendMessageOptions.DontRequireReceiver);
	}

	private void ActivateInfoPopup(Collider other)
	{
		switch (pType)
		{
			case PType.Weapon:
				WeaponManager wm = other.GetComponent<WeaponManager>();
				guiController.ActivateItemInfoPopup(wm.currWeaponPrefab, itemPrefab, currentAmmo);
				break;
			case PType.Armor:
				ArmorManager am = other.GetComponent<ArmorManager>();
				// Head armor is the default comparison, replaced for hand, torso or foot pieces.
				Transform currArmor = am.GetHeadArmor();
				ArmorAttributes att = itemPrefab.GetComponent<ArmorAttributes>();
				if (att.GetArmorBodyPart() == "Hand")
				{
					currArmor = am.GetHandArmor();
				}
				else if (att.GetArmorBodyPart() == "Torso")
				{
					currArmor = am.GetTorsoArmor();
				}
				else if (att.GetArmorBodyPart() == "Foot")
				{
					currArmor = am.GetFootArmor();
				}
				guiController.ActivateItemInfoPopup(currArmor, itemPrefab, 0);
				break;
		}
	}

	private void DeactivateInfoPopup()
	{
		guiController.DeactivateItemInfoPopup();
	}	

	private void PickupAmmo(Collider other, int ammo)
	{
		GUIController gc = GameObject.Find("GUIControl").GetComponent<GUIController>();
		string s = string.Empty;
		string pickupAmount = ammo.ToString();
		int ammoToPickup = 0;
		bool canPickupAmmo = false;

		WeaponAttributes weaponAtt = itemPrefab.GetComponent<WeaponAttributes>();
		WeaponManager wm = other.GetComponent<WeaponManager>();
		if (wm.currWeaponAtt.damageType.ToString() == weaponAtt.damageType.ToString() && 
		    wm.currWeaponAtt.currAmmo < wm.currWeaponAtt.maxAmmo 
			&& ammo > 0)
		{
			s = wm.currWeaponAtt.wName + " Ammo";
			canPickupAmmo = true;
			// The amount taken is the weapon's missing ammo capped by what the drop holds. For
			// example, max 30, current 22 and 5 in the drop gives 5.
			ammoToPickup = wm.currWeaponAtt.maxAmmo - wm.currWeaponAtt.currAmmo;
			if (ammoToPickup > currentAmmo)
			{
				ammoToPickup = currentAmmo;
			}

			pickupAmount = ammoToPickup.ToString();
			other.SendMessage("ChangeCurrentAmmo", ammo);
		}
		if (wm.GetHasAltWeapon() && !canPickupAmmo && wm.altWeaponAtt.damageType.ToString() == weaponAtt.damageType.ToString() && 
		    wm.altWeaponAtt.currAmmo < wm.altWeaponAtt.maxAmmo && ammo > 0)
		{
			s = wm.altWeaponAtt.wName + " Ammo";
			canPickupAmmo = true;
			ammoToPickup = wm.altWeaponAtt.maxAmmo - wm.altWeaponAtt.currAmmo;
			if (ammoToPickup > currentAmmo)
			{
				ammoToPickup = currentAmmo;
			}

			pickupAmount = ammoToPickup.ToString();
			other.SendMessage("ChangeAltAmmo", ammo);
		}

		if (canPickupAmmo)
		{
			// The drop keeps any ammo it did not give, so it stays in the world as a weapon that
			// can still be swapped.
			currentAmmo -= ammoToPickup;
			gc.SendMessage("PickupDisplay", "+ " + pickupAmount + " " + s);
			other.SendMessage("PickUp", ammoToPickup);
			PlayPickupSound();
			DeactivateInfoPopup();
		}
	}
	
	private void OnDeath()
	{
		AI_CastShadowDown ascd = gameObject.GetComponent<AI_CastShadowDown>();
		if (ascd != null)
		{
			ascd.DestroyShadow();
		}

		AI_AudioController ac = gameObject.GetComponent<AI_AudioController>();
		ac.PlayOneShot("event:/prop/pickup/vanish");

		Destroy(gameObject);
	}

	private void PickupWeapon()
	{
		WeaponManager wm = player.GetComponent<WeaponManager>();
		wm.ChangeCurrentWeapon(weaponAttributes, transform.position, itemPrefab);
		// The swapped-in weapon takes on the ammo left in this drop.
		wm.currWeaponAtt.currAmmo = currentAmmo;
		pickupName = itemPrefab.name;
		player.SendMessage("PickUp", pickupValue);
		guiControl.SendMessage("PickupDisplay", "Picked up " + pickupName);
		guiController.PickupSubDisplay(weaponAttributes.GetWeaponDescription());
		Destroy(tempWeapon.gameObject);
		DeactivateInfoPopup();
		PlayPickupSound();
		SendMessage("OnDeath", SendMessageOptions.DontRequireReceiver);
	}
	private void PickupAlternateWeapon()
	{
		WeaponManager wm = player.GetComponent<WeaponManager>();
		wm.PickupAlternateWeapon(itemPrefab.GetComponent<WeaponAttributes>(), itemPrefab);
		pickupName = itemPrefab.name;
		guiControl.SendMessage("PickupDisplay", "Picked up " + pickupName);
		guiController.PickupSubDisplay(weaponAttributes.GetWeaponDescription());
		player.SendMessage("PickUp", pickupValue);
		Destroy(tempWeapon.gameObject);
		PlayPickupSound();
		SendMessage("OnDeath", SendMessageOptions.DontRequireReceiver);
	}
	private void PickupArmor()
	{	
		ArmorAttributes att = itemPrefab.GetComponent<ArmorAttributes>();
		canPickupArmor = false;
		player.SendMessage("PickUp", pickupValue);
		ArmorManager am = player.GetComponent<ArmorManager>();
		am.PickupArmor(itemPrefab, transform.position);
		guiControl.SendMessage("PickupDisplay", "Picked up " + att.armorName);
		guiController.PickupSubDisplay(att.GetDescription());
		DeactivateInfoPopup();
		PlayPickupSound();
		SendMessage("OnDeath", SendMessageOptions.DontRequireReceiver);
	}

	private void PlayPickupSound()
	{
		AI_AudioController ac = gameObject.GetComponent<AI_AudioController>();
		// The audio controller is initialized on every call before playing.
		ac.Initialize();
		ac.PlayOneShot(pickupSoundFX);
	}
	private void SetCurrentAmmo(int i)
	{
		weaponAttributes.currAmmo = i;
	}
	private void ClearPickup()
	{
		canPickupWeapon = false;
		canPickupArmor = false;
		DeactivateInfoPopup();
	}
	/*
	 * pause function 
	 */
	public Coroutine _sync()
	{
		return StartCoroutine(PauseRoutine());
	}
	
	public IEnumerator PauseRoutine()
	{
		// Polls once per fixed update while paused, then finishes at the end of the current frame.
		while (isPaused)
		{
			yield return new WaitForFixedUpdate();
		}
		
		yield return new WaitForEndOfFrame();
	}
}
