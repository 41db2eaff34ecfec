/*
 * Runs the tooltip shown while the pointer is over an equipment slot button. OnMouseOverStart
 * fills the name, type, description and image from the button's EquipSlotAttributes, plays a popup
 * sound and pops the button up. OnMouseOverExit, Escape and Start put the panel back at its
 * starting position, blank it and pop the last button down. Awake records that starting position
 * and the AudioController those steps rely on.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemInfoPanelController : MonoBehaviour
{
    public Text nameText;
    public Text typeText;
    public Text descriptionText;
    public Image itemImage;

    public Sprite lockedIcon;
    public Sprite emptyIcon;

    public string onPopupSoundID;

    private Vector2 homePosition;
    private RectTransform thisRectTrans;
    private RectTransform targetRectTrans;

    private AudioController audioCon;

    private bool isMouseOver;

    /// <summary>
    /// The button last filled in, kept so that deactivation can pop it back down.
    /// </summary>
    private RectTransform currentBtn;

    void Awake()
    {
        thisRectTrans = GetComponent<RectTransform>();
        homePosition = thisRectTrans.anchoredPosition;

        GameObject obj = GameObject.Find("AudioControl");
        audioCon = obj.GetComponent<AudioController>();
    }

    void Start ()
    {
        OnDeactivate();
    }
	
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnDeactivate();
        }
    }

    public void OnMouseOverStart(Transform btn)
    {
        // Both branches activate, so moving onto another button while the panel is shown refreshes
        // it and replays the sound.
        if (!isMouseOver)
        {
            isMouseOver = true;
            OnActivate(btn);
        }
        else
        {
            OnActivate(btn);
        }
    }

    public void OnMouseOverExit()
    {
        OnDeactivate();
    }

    void OnActivate(Transform btn)
    {
        PopulateInformation(btn);
        audioCon.PlayOneShot2D(onPopupSoundID);
    }

    void OnDeactivate()
    {
        isMouseOver = false;
        thisRectTrans.anchoredPosition = homePosition;
        nameText.text = string.Empty;
        typeText.text = string.Empty;
        descriptionText.text = string.Empty;

        // A clear colour hides the image without changing its sprite.
        itemImage.color = Color.clear;

        if (currentBtn != null)
        {
            if (currentBtn.GetComponent<RectTransSizeFX>())
            {
                RectTransSizeFX transFX = currentBtn.GetComponent<RectTransSizeFX>();
                transFX.PopDown();
            }
        }
    }

    void MoveToPosition(Transform btn)
    {
        Transform equipSlot = btn.transform.parent;
        RectTransform equipSlotTrans = equipSlot.GetComponent<RectTransform>();

        // Places the panel 107 units right of the slot and raises it by half of each height less
        // 70: a 200-high panel beside a 100-high slot goes 80 units up.
        float yOffset = thisRectTrans.sizeDelta.y / 2 + equipSlotTrans.sizeDelta.y / 2 - 70f;
        float xOffset = 107f;

        Vector2 newPos = new Vector2(
            equipSlotTrans.anchoredPosition.x + xOffset,
            equipSlotTrans.anchoredPosition.y + yOffset);

        thisRectTrans.anchoredPosition = newPos;
    }

    void PopulateInformation(Transform btn)
    {
        currentBtn = btn.GetComponent<RectTransform>();
        EquipSlotAttributes attribs = btn.GetComponent<EquipSlotAttributes>();

        Transform itemPrefab = attribs.GetItemPrefab();

        // Armor is checked first; any prefab without ArmorAttributes is read as a weapon.
        if (itemPrefab != null)
        {
            itemImage.color = Color.white;
            ArmorAttributes armorAttrib = itemPrefab.GetComponent<ArmorAttributes>();

            if (armorAttrib != null)
            {
                nameText.text = armorAttrib.GetArmorName();
                typeText.text = string.Empty;
                descriptionText.text = armorAttrib.GetDescription();
                itemImage.sprite = armorAttrib.GetHUDIcon();
            }
            else
            {
                WeaponAttributes weaponAttrib = itemPrefab.GetComponent<WeaponAttributes>();
                nameText.text = weaponAttrib.GetWeaponName();
                typeText.text = weaponAttrib.GetDamageType();
                descriptionText.text = weaponAttrib.GetWeaponDescription();
                itemImage.sprite = weaponAttrib.equipIconImage;
            }
        }
        else if (attribs.isPlayerSlot)
        {
            nameText.text = "Empty";
            typeText.text = string.Empty;
            descriptionText.text = "Click on an item to equip it.";
            itemImage.sprite = emptyIcon;
        }
        else
        {
            nameText.text = "Locked";
            typeText.text = string.Empty;
            descriptionText.text = "Complete a bunker with an item to unlock it.";
            itemImage.sprite = lockedIcon;
        }

        // The pop-up effect is optional; buttons without RectTransSizeFX are just filled in.
        if (btn.GetComponent<RectTransSizeFX>())
        {
            RectTransSizeFX transFX = btn.GetComponent<RectTransSizeFX>();
            transFX.PopUp();
        }
    }
}
