using UnityEngine;

// On what starts once the floor is built and pauses with the game: hands both on to the object's own scripts
// (their Initialize and SetIsPaused).
public class PausableObject : MonoBehaviour {

	private bool isInitialized;

	public void SetInitialize() {
		if (!isInitialized) {
			isInitialized = true;
			SendMessage("Initialize", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void SetPaused(bool b) {
		SendMessage("SetIsPaused", b, SendMessageOptions.DontRequireReceiver);
	}
}
