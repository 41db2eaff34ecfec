/*
 * Holds one store button's lock and purchase state and sets its icon from the unlock prefab at
 * Start. Buttons start locked and unhoverable unless isUnlockedOnNewGame is set; MetaGUIControl
 * changes the state through the setters.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreButton : MonoBehaviour {

	public bool canBeMousedOver{ get; set;}
	public Transform unlockPrefab;
	//put dependant unlocks here. This wil reference prefabs that get activated as well as thier btns.
	public RectTransform[] dependantUnlocks;
	public RectTransform panelToUnlock;

	public bool isUnlockedOnNewGame;
	public bool isPurchased;

	/// <summary>
	/// Private and not serialized, so every load starts locked until Awake or MetaGUIControl opens
	/// it.
	/// </summary>
	private bool isLocked =true;

	private Button thisBtn;

	// Use this for initialization
	void Awake () {

		thisBtn = gameObject.GetComponent<Button>();
		canBeMousedOver =false;
		if(isUnlockedOnNewGame){
			isLocked =false;
			canBeMousedOver =true;
		}

	}

	void Start () {

		PopulateButtonIcon();
	}
	
	/// <summary>
	/// With no prefab, or one with no recognised attribute component, the button keeps its existing
	/// sprite.
	/// </summary>
	private void PopulateButtonIcon(){
		if(unlockPrefab==null){

		}
		else if(unlockPrefab.GetComponent<RoomAttributes>()){
			RoomAttributes rs = unlockPrefab.GetComponent<RoomAttributes>();
			Image roomIcon = rs.roomIcon;
			SetIconImage(roomIcon.sprite);
		}
		else if(unlockPrefab.GetComponent<RoomUpgradeAttributes>()){
			RoomUpgradeAttributes ra = unlockPrefab.GetComponent<RoomUpgradeAttributes>();
			SetIconImage(ra.upgradeIcon);
		}
		else if(unlockPrefab.GetComponent<CharacterStats>()){
			CharacterStats cs = unlockPrefab.GetComponent<CharacterStats>();
			
			SetIconImage (cs.GetPortrait());
		}
	}

	private void SetIconImage(Sprite s){
		// Uses the Image on the same object as the Button cached in Awake.
		Image btnImage = thisBtn.GetComponent<Image>();
		btnImage.sprite = s;
	}

	public void SetIsLocked(bool b){
		isLocked = b;
	}

	public bool GetIsLocked(){
		return isLocked;
	}

	public Transform GetUnlockPrefab(){
		return unlockPrefab;
	}

	public bool GetIsPurchased(){
		return isPurchased;
	}

	public void SetIsPurchased(bool b){
		isPurchased = b;
	}
}
