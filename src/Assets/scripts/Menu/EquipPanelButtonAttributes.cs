using UnityEngine;

/// <summary>
/// Only holds the itemPrefab reference for this panel button. It has no behaviour.
/// </summary>
public class EquipPanelButtonAttributes : MonoBehaviour {

	public Transform		itemPrefab;

	public EquipPanelButtonAttributes() {

	}	

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
