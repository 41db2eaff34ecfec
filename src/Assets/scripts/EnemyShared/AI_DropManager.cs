using UnityEngine;

// On enemies: what they drop when they die. One enemy on each floor also carries the red keycard (SetInitialDrop).
public class AI_DropManager : MonoBehaviour {

	public Transform initialDrop;		// the red keycard
	public Transform[] drops;			// chosen by their Drop weight
	public int dropChance = 50;			// percent

	private bool hasInitialDrop;

	public void SetInitialDrop() {
		hasInitialDrop = true;
	}

	void OnDeath() {
		if (hasInitialDrop && initialDrop != null) {
			Instantiate(initialDrop, transform.position, Quaternion.identity);
		}
		if (drops.Length > 0 && Random.Range(0, 100) < dropChance) {
			int totalWeight = 0;
			foreach (Transform d in drops) {
				totalWeight += d.GetComponent<Drop>().weight;
			}
			int pick = Random.Range(0, totalWeight);
			foreach (Transform d in drops) {
				pick -= d.GetComponent<Drop>().weight;
				if (pick < 0) {
					Instantiate(d, transform.position + Vector3.up * 0.5f, Quaternion.identity);
					break;
				}
			}
		}
	}
}
