using UnityEngine;

// On enemies: walks towards the player it can see, stops for a moment when told, and is knocked back by hits.
public class AI_Movement : MonoBehaviour {

	public float walkSpeed = 2.0f;
	public float sightRange = 15.0f;
	public float stopRange = 3.0f;

	[System.NonSerialized]
	public bool isWalking;

	private float stopTimer;
	private bool isDead;
	private bool isPaused;
	private Transform player;

	void Start () {
		player = GameObject.FindGameObjectWithTag("Player").transform;
	}

	void FixedUpdate () {
		isWalking = false;
		if (isDead || isPaused) {
			return;
		}
		if (stopTimer > 0) {
			stopTimer -= Time.deltaTime;
			return;
		}
		Vector3 toPlayer = player.position - transform.position;
		toPlayer.y = 0;
		if (toPlayer.magnitude < sightRange && toPlayer.magnitude > stopRange) {
			transform.position += toPlayer.normalized * walkSpeed * Time.deltaTime;
			isWalking = true;
		}
	}

	public void StopWalking(float seconds) {
		stopTimer = Mathf.Max(stopTimer, seconds);
		isWalking = false;
	}

	//Pushed away from where the hit came from
	public void OnHit(Vector3 origin, Vector3 impactPoint, float knockBack) {
		Vector3 push = transform.position - origin;
		push.y = 0;
		transform.position += push.normalized * knockBack;
		StopWalking(0.2f);
	}

	void OnDeath() {
		isDead = true;
		isWalking = false;
	}

	public void SetIsPaused(bool b) {
		isPaused = b;
	}
}
