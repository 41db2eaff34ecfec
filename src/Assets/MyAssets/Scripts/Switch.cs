using UnityEngine;

// A station worked by hitting it, such as the exit's elevator button: a hit throws the switch (OnSwitch).
public class Switch : MonoBehaviour {

	public void OnHit() {
		SendMessage("OnSwitch", SendMessageOptions.DontRequireReceiver);
	}
}
