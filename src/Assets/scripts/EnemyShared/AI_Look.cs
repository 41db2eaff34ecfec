using UnityEngine;

// On enemies: once it has noticed the player (in sight range, or hit), it keeps turning to face them.
public class AI_Look : MonoBehaviour {

	public float sightRange = 15.0f;

	private bool hasNoticedPlayer;
	private bool isDead;
	private Transform player;

	void Start () {
		player = GameObject.FindGameObjectWithTag("Player").transform;
	}

	void Update () {
		if (isDead) {
			return;
		}
		if (Vector3.Distance(player.position, transform.position) < sightRange) {
			hasNoticedPlayer = true;
		}
		if (hasNoticedPlayer) {
			transform.LookAt(new Vector3(player.position.x, transform.position.y, player.position.z));
		}
	}

	public void OnHit() {
		hasNoticedPlayer = true;
	}

	void OnDeath() {
		isDead = true;
	}
}
