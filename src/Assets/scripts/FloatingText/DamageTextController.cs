using UnityEngine;
using System.Collections.Generic;

// On "GameControl": the damage numbers. A number floats up from where a hit landed; numbers that have faded
// come back to the pool to be used again.
public class DamageTextController : MonoBehaviour {

	public Transform floatingTextPrefab;

	private List<Transform> pool = new List<Transform>();

	public void SpawnDamageText(Transform target, int damage, Vector3 impactPoint) {
		Transform text;
		if (pool.Count > 0) {
			text = pool[pool.Count - 1];
			pool.RemoveAt(pool.Count - 1);
			text.gameObject.SetActive(true);
		} else {
			text = Instantiate(floatingTextPrefab) as Transform;
		}
		text.position = impactPoint;
		text.GetComponent<SpriteText>().Text = damage.ToString();
		text.GetComponent<FloatingText>().ActivateText();
	}

	public void RecycleText(Transform floatingText) {
		floatingText.gameObject.SetActive(false);
		pool.Add(floatingText);
	}
}
