using UnityEngine;
using UnityEngine.UI;

// On "GUIControl": the reticle of the weapon in hand.
public class ReticleController : MonoBehaviour {

	public Image reticle;

	public void SetReticle(Sprite s) {
		// Needs reticle assigned in the inspector, or this throws.
		reticle.sprite = s;
	}
}
