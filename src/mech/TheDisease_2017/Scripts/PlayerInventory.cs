/*
 * Holds the player's credit and tech counts; each Change method adds a signed amount and then
 * refreshes both on-screen totals through the scene's GUIController.
 */
using UnityEngine;

public class PlayerInventory : MonoBehaviour {

    public int credsInventory { get; set; }
    public int techInventory { get; set; }
    public int credsPickupModifier { get; set; }
    public int techPickupModifier { get; set; }

	public void ChangeCredsInventory (int i) {
        credsInventory += i;
        UpdateGUI();
	}

    public void ChangeTechInventory (int i) {
        techInventory += i;
        UpdateGUI();
    }

    /// <summary>
    /// Looks up the object named "GUIControl" on every call, so that object must exist in the
    /// scene.
    /// </summary>
    public void UpdateGUI()
    {
        GameObject GUIControl = GameObject.Find("GUIControl");
        GUIController guiCont = GUIControl.GetComponent<GUIController>();

        guiCont.SetCredsText(credsInventory);
        guiCont.SetTechText(techInventory);
    }

    /// <summary>
    /// Changes only the modifier and does not refresh the GUI.
    /// </summary>
    public void ChangeCredsPickupModifier (int i)
    {
        credsPickupModifier += i;
    }
}
