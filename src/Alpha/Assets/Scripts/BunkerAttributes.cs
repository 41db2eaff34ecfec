using UnityEngine;
using UnityEngine.UI;

public class BunkerAttributes : MonoBehaviour {

	//This describes the various gangs in the games.
	public enum Gangs
	{
		ZeroSumGang,
		SixteenBitTemplars,
		VelocityKids,
		GlitchKings,

	}

    public Gangs gangAffiliation;

	//Starting resources.
	public int creds;
	public int tech;

	//The number of punks you start this map with.
	public int startingPopulation = 3;

    //max number of punks for this bunker and team
    public int maxPopulation = 4;

	public Transform guiController;

	//Used to get sim manager
	private SimManager simMgr;

	private SimGUIControl simGUI;

	// Use this for initialization
	void Awake () 
	{
		//Populates the class variables
		simGUI = guiController.GetComponent<SimGUIControl>();
		// Setters refresh the HUD through simGUI, so these lookups must run before any set or
		// change call, and guiController must be assigned in the Inspector.
		simMgr = GetComponent<SimManager>();
	}

	//When the simulation first starts, update the resources HUD
	void Start()
	{
		// Start runs after every Awake, so the HUD shows the starting values once.
		UpdateGUI();
	}

	// Update is called once per frame
	void Update () 
	{
		//If H key pressed, give 1000 creds and tech.
		if (Input.GetKeyDown (KeyCode.H) && simMgr.GetSimCheatsEnabled()) 
		{
			ChangeCreds(1000);
			ChangeTech(1000);
		}
	}

	public int GetCreds()
	{
		return creds;
	}
	
	public void SetCreds(int i)
	{
		creds = i;
		UpdateGUI();
	}
	
	public void ChangeCreds(int i)
	{
		// There is no bounds check, so a negative amount can take creds below zero.
		creds += i;
		UpdateGUI();
	}
	
	public int GetTech()
	{
		return tech;
	}
	
	public void SetTech(int i)
	{
		tech = i;
		UpdateGUI();
	}
	
	public void ChangeTech(int i)
	{
		tech += i;
		UpdateGUI();
	}

	//This function wrapps all of the updating HUD functions in one.
	//Whenever necessary, we can update things like technology, creds, etc
	//by calling this function.
	private void UpdateGUI()
	{
		simGUI.UpdateResources();
	}

	public void SetStartingPopulation(int i)
	{
		startingPopulation = i;
		UpdateGUI();
	}

	public int GetStartingPopulation()
	{
		return startingPopulation;
	}




}
