using UnityEngine;

/// <summary>
/// Cheat panel that stays in the scene and is parked off-screen at y 2000; 0 shows it and Escape
/// hides it, but only if cheats were active at Start.
/// </summary>
public class CheatMenuController : MonoBehaviour {


	public Vector2 homePos;

	RectTransform rectTrans;
	
	bool cheatsActive;
	bool panelIsActive;

	// Use this for initialization
	void Start () {

		GameObject _gameControlGO = GameObject.Find("GameControl");
		CheatsActive _cheatsActive = _gameControlGO.GetComponent<CheatsActive>();
		// The flag is read once here, so later changes to CheatsActive never switch the panel keys
		// on or off.
		cheatsActive = _cheatsActive.cheatsActive;

		rectTrans = GetComponent<RectTransform>();
		// Hiding moves the panel rather than disabling it, so this component keeps running Update
		// and can still catch the 0 key.
		rectTrans.anchoredPosition = new Vector2(homePos.x, 2000f);
	}
	
	// Update is called once per frame
	void Update () {
	
		if(cheatsActive && !panelIsActive && Input.GetKeyDown(KeyCode.Alpha0)){
			ActivateCheatPanel();
		}

		if(cheatsActive && panelIsActive && Input.GetKeyDown(KeyCode.Escape)){
			DeactivateCheatPanel();
		}







	}


	void ActivateCheatPanel(){
		rectTrans.anchoredPosition = homePos;
		panelIsActive = true;
		// The cursor is freed so panel buttons can be clicked; every Deactivate locks and hides it
		// again.
		Screen.lockCursor = false;
		Screen.showCursor = true;
	}

	public void DeactivateCheatPanel(){
		rectTrans.anchoredPosition = new Vector2(homePos.x, 2000f);
		panelIsActive = false;
		Screen.lockCursor = true;
		Screen.showCursor = false;
	}

	public void CheatEndLevel(){

		// The end point is found by its instantiated clone name; if none exists, only a warning is
		// logged.
		GameObject _endPointGO = GameObject.Find("EndPoint(Clone)");

		if(_endPointGO != null){
			EndPoint _endPoint = _endPointGO.GetComponent<EndPoint>();
			_endPoint.EndLevel();
		}
		else{
			Debug.LogWarning("Endpoint GameObject could not be found");
		}

	}

	public void CheatEndBunker(){

		//find game control and get components we need
		GameObject _gameControl = GameObject.Find("GameControl");
		SaveGameManager _sgm = _gameControl.GetComponent<SaveGameManager>();
		int _totalFloors = _sgm.GetCurrentBuildingTotalFloors();
		LevelManager _lM = _gameControl.GetComponent<LevelManager>();
		
		//set level before ending the current one.
		_lM.SetLevel(_totalFloors-1);
		
		//set the current level in the save game manager
		_sgm.SetCurrentBuildingCurrentFloor(_totalFloors-1);

		// With 10 floors, both the level and the saved floor are set to index 9, and that must
		// happen before this call ends the level.
		CheatEndLevel();
		
	}

	public void EnterGodMode(){

		GameObject _player = GameObject.FindGameObjectWithTag("Player");
		PlayerCheatController _pCC = _player.GetComponent<PlayerCheatController>();

		_pCC.isGodMode = true;

		DeactivateCheatPanel();
	}

	public void GiveWeapon(Transform weaponPrefab){

		//assumes any weapon with already have loaded in its maximum amount of ammo and isNew set to true.

		GameObject _player = GameObject.FindGameObjectWithTag("Player");
		// Instantiating a Transform prefab returns the clone's Transform.
		Transform _newWeapon = Instantiate(weaponPrefab) as Transform;
		WeaponManager _wM = _player.GetComponent<WeaponManager>();
		WeaponAttributes _wA = _newWeapon.GetComponent<WeaponAttributes>();

		//change the current weapon in the weapon manage
		_wM.ChangeCurrentWeapon(_wA, _player.transform.position, _newWeapon);

		//clean up
		DeactivateCheatPanel();

	}

	public void MaxAll(){

		GameObject _player = GameObject.FindGameObjectWithTag("Player");
		WeaponManager _wM = _player.GetComponent<WeaponManager>();
		_wM.MaxEverything();


		Health _health = _player.GetComponent<Health>();
		_health.ChangeCurHealth(400f);

		DeactivateCheatPanel();

	}

	public void LoadLevel(string s){
		Application.LoadLevel(s);
	}

	public void SpritingOn(){
		GameObject _player = GameObject.FindGameObjectWithTag("Player");
		FPSWalkerEnhanced _fPSWalkerEnhanced = _player.GetComponent<FPSWalkerEnhanced>();
		_fPSWalkerEnhanced.SetSprinting(6);
		DeactivateCheatPanel();
	}



}
