/*
 * Fills a death notice for one character: the header names them, and two buff slots show their
 * positive weapon and armor modifiers as percentages with icons. OnSelect checks the modifiers in
 * a fixed order and passes each positive one to SetBuff with the next slot index. It then clears
 * any slot left unused.
 */
using UnityEngine;
using UnityEngine.UI;

public class EpitaphPanelController : MonoBehaviour
{
    // attributes
    public Sprite pistolModSprite;
    public Sprite rifleModSprite;
    public Sprite shotgunModSprite;
    public Sprite explosiveModSprite;
    public Sprite meleeModSprite;
    public Sprite armorModSprite;

    // references
    public Text headerText;
    public Text bodyText;
    public Text buff1Text;
    public Text buff2Text;

    public Image icon1;
    public Image icon2;

  	// Use this for initialization
  	void Start ()
    {
  	
  	}
  	
  	// Update is called once per frame
  	void Update ()
    {
  	
  	}

    public void OnSelect(Transform punkPrefab)
    {
        CharacterStats stats = punkPrefab.GetComponent<CharacterStats>();
        headerText.text = stats.characterName + " has died.";

        // Counts the buffs shown so far and doubles as the next slot index: rifle 5 and melee 10
        // put "+5%" with the rifle icon in slot 0 and "+10%" with the melee icon in slot 1.
        int buffCount = 0;

        if (stats.PistolModifier > 0)
        {
            SetBuff(buffCount, "Pistol", stats.PistolModifier);
            buffCount += 1;
        }

        if (stats.RifleModifier > 0)
        {
            SetBuff(buffCount, "Rifle", stats.RifleModifier);
            buffCount += 1;
        }

        if (stats.ShotgunModifier > 0)
        {
            SetBuff(buffCount, "Shotgun", stats.ShotgunModifier);
            buffCount += 1;
        }

        if (stats.ExplosiveModifier > 0)
        {
            SetBuff(buffCount, "Explosive", stats.ExplosiveModifier);
            buffCount += 1;
        }

        if (stats.MeleeModifier > 0)
        {
            SetBuff(buffCount, "Melee", stats.MeleeModifier);
            buffCount += 1;
        }

        if (stats.BulletArmorModifier > 0)
        {
            SetBuff(buffCount, "Armor", stats.BulletArmorModifier);
            buffCount += 1;
        }

        // Clearing empties the text and hides the icon, so a previous character's buffs do not
        // linger.
        if (buffCount == 0)
        {
            SetBuff(0, "Clear", 0);
            SetBuff(1, "Clear", 0);
        }

        // buffCount is 1 here, so this clears slot 1.
        if (buffCount == 1)
        {
            SetBuff(buffCount, "Clear", 0);
        }
    }

    private void SetBuff(int buffCount, string buffType, int i)
    {
        // A third or later positive modifier is dropped here.
        if (buffCount > 1)
        {
            return; // two buff lines on the panel
        }

        Image icon = icon1;
        Text buffText = buff1Text;

        if (buffCount == 1)
        {
            icon = icon2;
            buffText = buff2Text;
        }

        // These are set before the type check, so "Clear" can undo them afterwards.
        buffText.text = "+" + i.ToString() + "%";
        icon.enabled = true;

        if (buffType == "Pistol")
        {
            icon.sprite = pistolModSprite;
        }
        else if (buffType == "Rifle")
        {
            icon.sprite = rifleModSprite;
        }
        else if (buffType == "Shotgun")
        {
            icon.sprite = shotgunModSprite;
        }
        else if (buffType == "Explosive")
        {
            icon.sprite = explosiveModSprite;
        }
        else if (buffType == "Melee")
        {
            icon.sprite = meleeModSprite;
        }
        else if (buffType == "Armor")
        {
            icon.sprite = armorModSprite;
        }
        else if (buffType == "Clear")
        {
            buffText.text = string.Empty;
            icon.enabled = false;
        }
    }
}
