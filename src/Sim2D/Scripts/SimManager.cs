using UnityEngine;
using System.Collections;

/*
 * Class for handling events specific to the bunker scene. 
 */

public class SimManager : MonoBehaviour 
{
	public bool simCheatsEnabled;
	public string startRunSoundID;
    private SimSaveLoad saveLoad;
	private string sceneName;
	private AudioController audioCon;
	private SimGUIControl guiCon;
    

    private void Awake()
    {
        saveLoad = GetComponent<SimSaveLoad>();

		GameObject audioControl = GameObject.Find("AudioControl");
		audioCon = audioControl.GetComponent<AudioController>();
		
		// Requires a scene object named "GUIControl" carrying SimGUIControl.
		GameObject gui = GameObject.Find("GUIControl");
		guiCon = gui.GetComponent<SimGUIControl>();
	}
	
	// Use this for initialization
	void Start()
    {
		//start cursor off unlocked and visible
		Screen.lockCursor = false;
		Screen.showCursor = true;
		// Resets time scale to 1. WaitForSeconds in OnStartRun uses scaled time and would never
		// finish at scale 0.
		Time.timeScale = 1;

	}
	
	// Update is called once per frame
	void Update()
    {
	}

	/// <summary>
	/// Starts the run.
	/// </summary>
	public void StartRun()
    {
		StartCoroutine(OnStartRun());
	}

	/// <summary>
	/// Raises the start run event. Plays sound and fades out the scene before going to game level.
	/// </summary>
	private IEnumerator OnStartRun()
    {
		// The new run is saved before the fade starts.
		saveLoad.StartNewRun();
		audioCon.PlayOneShot2D(startRunSoundID);
		guiCon.FadeToBlack();
		// The 1.1 second wait lets the fade and start sound play before the Gameplay scene loads.
		yield return new WaitForSeconds(1.1f);
        Application.LoadLevel("Gameplay");
	}

	public bool GetSimCheatsEnabled()
    {
		return simCheatsEnabled;
	}
}
