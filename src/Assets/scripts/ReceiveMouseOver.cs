using UnityEngine;

public class ReceiveMouseOver : MonoBehaviour {

	private bool mouseOver;
	// Use this for initialization
	void Awake () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(mouseOver){

			if(Input.GetMouseButtonDown(0)){
			}
		}
	}

	/// <summary>
	/// Set from outside. Update checks clicks only while this is true.
	/// </summary>
	public void SetMouseOver(bool b){
		mouseOver=b;
	}
}
