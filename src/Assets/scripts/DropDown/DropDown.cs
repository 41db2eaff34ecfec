/*
 * Builds a dropdown list from a string array. PopulateDropdown makes one button per string under
 * buttonContainer, wires each to OnSetValue with its own string, and then collapses the list.
 * OnDropdownButton toggles between laying the buttons out in a column and hiding them. Choosing an
 * entry writes it to the top button and passes it to a ResolutionController on the same object. It
 * also plays a click sound if one is attached, then closes the list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Dropdown : MonoBehaviour {

	public RectTransform topButton;
	public RectTransform buttonPrefab;
	public RectTransform buttonContainer;

	private bool	isOpen;
	private List<RectTransform>		allButtons;

	public Dropdown() {

	}
	// Use this for initialization
	void Awake () {
		if(topButton == null){
			Debug.Log("Set topButton for Dropdown in " + gameObject.name);
		}
		allButtons = new List<RectTransform>();
	}
	void Start () {

	}

	// Update is called once per frame
	void Update () {
	
	}
//--button logic--
	public void OnDropdownButton(){
		if(isOpen){
			DeactivateDropdown();
		} else {
			ActivateDropdown();
		}
	}

	public void ActivateDropdown(){
		isOpen = true;
		// The container is one prefab height per button; for example, a prefab height of 30 with 3
		// buttons gives 90.
		buttonContainer.sizeDelta = new Vector2(buttonContainer.rect.width, buttonPrefab.rect.height * allButtons.Count);
		// Take a top button, container height 90 and buttons all 30 high. The position starts at
		// -15 + 45 = 30, and the loop places the buttons at 30, 0 and -30.
		float position = -(topButton.rect.height/2) + (buttonContainer.rect.height/2);
		for(int i = 0; i < allButtons.Count; i++){
			allButtons[i].gameObject.SetActive(true);
			allButtons[i].sizeDelta = new Vector2(buttonPrefab.rect.width, buttonPrefab.rect.height);
			allButtons[i].anchoredPosition = new Vector2(0, position);
			position -= allButtons[i].rect.height;
		}
	}

	public void DeactivateDropdown(){
		isOpen = false;
		buttonContainer.sizeDelta = new Vector2(buttonContainer.rect.width, 0);
		for(int i = 0; i < allButtons.Count; i++){
			// Collapsed buttons get zero size and position before they are deactivated.
			allButtons[i].sizeDelta = new Vector2(0, 0);
			allButtons[i].anchoredPosition = new Vector2(0, 0);
			allButtons[i].gameObject.SetActive(false);
		}
	}
//------------------
//provides choices
	public void PopulateDropdown(string[] contentStrings){
		// Buttons are appended, so calling this again adds to the existing list rather than
		// replacing it.
		for(int i = 0; i < contentStrings.Length; i++){
			RectTransform newButton = Instantiate(buttonPrefab) as RectTransform;
			allButtons.Add(newButton);
			newButton.SetParent(buttonContainer,false);
			Text newText = newButton.GetComponentInChildren<Text>();
			newText.text = contentStrings[i];
			Button buttonScript = newButton.GetComponent<Button>();
			// A variable declared inside the loop body gives each listener its own string, whereas
			// capturing i would share one variable across all listeners.
			string newString = contentStrings[i];
			buttonScript.onClick.AddListener(() => OnSetValue(newString));
		}
		DeactivateDropdown();
	}
#region Dropdown Function

	//set text to current value
	public void SetCurrentValue(string s){
		Text topButtonText = topButton.GetComponentInChildren<Text>();
		topButtonText.text = s;
	}

	public void OnSetValue(string s){
		SetCurrentValue(s);
		//sort out what this dropdown is for, and then call appropriate scripts
		if(GetComponent<ResolutionController>()){
			ResolutionController resCon = GetComponent<ResolutionController>();
			resCon.SetResolutionWithString(s);
		} else {
			Debug.LogWarning("Required Component for DropDown Menu not found");
		}
		if(GetComponent<OnClickPlaySound>()){
			OnClickPlaySound onClick = GetComponent<OnClickPlaySound>();
			onClick.PlayClickSound();
		}
		DeactivateDropdown();
	}
#endregion Dropdown Functions
}
