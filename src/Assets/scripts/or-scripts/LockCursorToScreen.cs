using UnityEngine;

public class LockCursorToScreen : MonoBehaviour {
	
	public bool lockCursor = true;

	/// <summary>
	/// Only locks here; unlocking needs SetLockCursor(false).
	/// </summary>
	void Start() {
		if (lockCursor) {
			Screen.lockCursor = true;	//locks the cursor to the middle of the viewport
		}
	}
	
	void Update() {}
	
	public void SetLockCursor(bool b) {
		Screen.lockCursor = b;
	}
}
