using UnityEngine;

// On drops and projectiles: a shadow on the ground straight below them, that goes when they die.
public class AI_CastShadowDown : MonoBehaviour {

	public Transform shadowPrefab;

	private Transform shadow;

	void Start () {
		if (shadowPrefab != null) {
			shadow = Instantiate(shadowPrefab, transform.position, Quaternion.Euler(90, 0, 0)) as Transform;
		}
	}

	void Update () {
		if (shadow == null) {
			return;
		}
		float nearest = float.MaxValue;
		foreach (RaycastHit hit in Physics.RaycastAll(transform.position, Vector3.down)) {
			if (!hit.transform.IsChildOf(transform) && hit.distance < nearest) {
				nearest = hit.distance;
				shadow.position = hit.point + Vector3.up * 0.01f;
			}
		}
	}

	public void OnDeath() {
		DestroyShadow();
	}

	public void DestroyShadow() {
		if (shadow != null) {
			Destroy(shadow.gameObject);
		}
	}
}
