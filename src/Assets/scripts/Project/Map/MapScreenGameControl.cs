/*
 * On start, frees and shows the cursor and resets timeScale to 1. BeginLevel zooms the camera to a
 * point, fades to black and loads the "Gameplay" scene after 2 seconds.
 */
using UnityEngine;
using System.Collections;

public class MapScreenGameControl : MonoBehaviour {

	void Start () {

		Screen.lockCursor = false;
		Screen.showCursor = true;

		Time.timeScale = 1;
	}	
	
	void Update () {
		
	}

	void LoadGameplay(){

		Application.LoadLevel("Gameplay");
	}

	public void BeginLevel(Vector3 p){
		StartCoroutine(OnBeginLevel(p));
	}

	IEnumerator OnBeginLevel(Vector3 p){

		GameObject go = GameObject.Find("Main Camera");
		CameraZoomToPoint camZoom = go.GetComponent<CameraZoomToPoint>();
		camZoom.OnZoomToPoint(p);
		
		GUIFadeToBlack guiFade = gameObject.GetComponent<GUIFadeToBlack>();
		guiFade.FadeToBlack();
		
		// WaitForSeconds uses scaled time, so the timeScale of 1 set in Start keeps this at 2 real
		// seconds.
		yield return new WaitForSeconds(2f);
		
		LoadGameplay();
	}
}
