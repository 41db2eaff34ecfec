using UnityEngine;

public class MousePointerHide : MonoBehaviour {

	/// <summary>
	/// Hides the cursor on start; nothing in this class shows it again.
	/// </summary>
	void Start () 
	{
		Screen.showCursor = false;		//hides the mouse pointer.
	}
}
