/*
 * Counts a cooldown down every frame. Once it has run out and the player is within range and in
 * line of sight, it spawns a projectile one unit towards the player, aims it, gives it this
 * enemy's damage and type, and launches it.
 */
using UnityEngine;

// On enemies: shoots its projectile at the player it can see, every cooldown; a hit makes it flinch and wait again.
public class AI_Shoot : MonoBehaviour {

	public Transform projectilePrefab;
	public string damageType = "Handgun";
	public float damage = 5.0f;
	public float cooldown = 2.0f;
	public float range = 12.0f;

	private float cooldownTimer;
	private bool isDead;
	private bool isPaused;
	private Transform player;

	void Start () {
		player = GameObject.FindGameObjectWithTag("Player").transform;
		// The first shot waits one full cooldown after Start.
		cooldownTimer = cooldown;
	}

	void Update () {
		if (isDead || isPaused || projectilePrefab == null) {
			return;
		}
		cooldownTimer -= Time.deltaTime;
		// While the player is out of range or sight, the timer keeps falling below zero, so the
		// shot comes on the first frame when both hold.
		if (cooldownTimer <= 0 && Vector3.Distance(player.position, transform.position) < range && CanSeePlayer()) {
			cooldownTimer = cooldown;
			Vector3 spawnPoint = transform.position + (player.position - transform.position).normalized;
			Transform clone = Instantiate(projectilePrefab, spawnPoint, Quaternion.identity) as Transform;
			clone.LookAt(player.position);
			clone.SendMessage("SetDamage", damage, SendMessageOptions.DontRequireReceiver);
			Projectile projectile = clone.GetComponent<Projectile>();
			projectile.SetDamageType(damageType);
			projectile.LaunchProjectile();
		}
	}

	private bool CanSeePlayer() {
		RaycastHit hit;
		// The player counts as seen when the line from the spawn point hits nothing or hits the
		// player's own transform first.
		return !Physics.Linecast(transform.position + (player.position - transform.position).normalized, player.position, out hit) || hit.transform == player;
	}

	public void OnHit() {
		cooldownTimer = cooldown;
	}

	void OnDeath() {
		isDead = true;
	}

	public void SetIsPaused(bool b) {
		isPaused = b;
	}
}
