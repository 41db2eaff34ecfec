/*
 * On mouse down, makes this object's Button non-interactable and disables the component.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisableButtonOnClick : MonoBehaviour {

	public DisableButtonOnClick() {

	}

	public void OnMouseDown(){
		Button button = GetComponent<Button>();
		button.interactable = false;
		button.enabled = false;
	}

}
