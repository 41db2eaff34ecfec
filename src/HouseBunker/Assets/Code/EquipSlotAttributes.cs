/*
 * Holds the data for one equipment slot button: its icon, the item prefab it shows, whether it
 * belongs to the player, and a locked flag that starts true until SetSlotLocked changes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipSlotAttributes : MonoBehaviour
{
    public Image itemIcon;
    public bool isPlayerSlot;

    private bool slotLocked = true;
    public Transform itemPrefab;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}


    public void SetImageIcon(Sprite s)
    {
        itemIcon.sprite = s;
    }

    public void SetItemPrefab(Transform t)
    {
        itemPrefab = t;
    }

    public Transform GetItemPrefab()
    {
        return itemPrefab;
    }

    public void SetSlotLocked(bool b)
    {
        slotLocked = b;
    }

    public bool GetSlotLocked()
    {
        return slotLocked;
    }
}
