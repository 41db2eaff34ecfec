/*
 * Fades the screen to black via a GUIFadeToBlack on the same object, waits 0.8 seconds so the fade
 * can play, then loads the MainMenu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ExitToMainMenuController : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void OnExitToMainMenu()
    {
        // Runs as a coroutine so the wait spans frames without blocking the caller.
        StartCoroutine(StartExitToMainMenu());
    }

    IEnumerator StartExitToMainMenu()
    {
        GUIFadeToBlack guiFade = gameObject.GetComponent<GUIFadeToBlack>();
        guiFade.FadeToBlack();
        yield return new WaitForSeconds(0.8f);
        Application.LoadLevel("MainMenu");

    }
}
