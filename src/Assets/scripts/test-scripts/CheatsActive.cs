/*
 * Holds debug toggles set in the inspector and exposes each through a getter. The flags are only
 * read here, never changed.
 */
using UnityEngine;

public class CheatsActive : MonoBehaviour {

	/// <summary>
	/// Cheat_LoadLevelOnKey checks this before it loads a level.
	/// </summary>
	public bool	cheatsActive;
	public bool captureMode;
	public bool passiveMode;
	public bool patrolMode;
	public bool guiOff;
	public bool showWeaponOnly;
	public bool hidePopupText;
	
	public bool GetCheatsActive() {
		return cheatsActive;
	}
	
	public bool GetCaptureMode() {
		return captureMode;
	}
	
	public bool GetPassiveMode() {
		return passiveMode;
	}
	
	public bool GetPatrolMode() {
		return patrolMode;
	}
	
	public bool GetGuiOff() {
		return guiOff;
	}
	
	public bool GetShowWeaponOnly() {
		return showWeaponOnly;
	}
	
	public bool GetHidePopupText() {
		return hidePopupText;
	}
}
