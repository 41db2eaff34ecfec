/*
 * Drives a fired object. Each physics step it moves forward if self-propelled, keeps its movement
 * sound positioned, runs a rolling sound while it rests on the ground, and counts down its
 * lifespan. Trigger entries, physics collisions and, for rolling projectiles, an overlap check all
 * lead to Collide. Collide applies direct or area damage through the target's Hit_Manager and
 * plays an impact sound that can depend on the surface. Every ending path runs the
 * DestroyProjectile coroutine, where the isAlive flag lets the cleanup block run once even when
 * several hits arrive in one step.
 */
using UnityEngine;
using System.Collections;

public class Projectile : MonoBehaviour {
	
	public bool selfPropelled = true;
	public float speed = 2.0f;
	public bool bouncesOffWalls = false;
	public bool rollsOnGround = false;
    public float launchForce = 0.0f;
	public float damage = 1.0f;
	public float AOERange = 10.0f;
	public bool doesAOE = false;
	public float lifeSpan = 10.0f;
	public float knockBack = 0.5f;
	public bool hitsEnemies = true;
	public bool reduceDamageToPlayer = false;
	public float reduceDamageRatio = 0.50f;
	/// <summary>
	/// Starts as "Ballistic" and can be replaced through SetDamageType; this is the type string
	/// sent with every hit.
	/// </summary>
	private string damageType = "Ballistic";
	public Transform explosion;
	private PackedSprite sprite;
	private FMOD.Studio.EventInstance movementSound;
	private FMOD.Studio.EventInstance rollingSound;
	private FMOD.Studio.EventInstance bounceSound;
	private FMOD_StudioSystem soundSystem;
	private AI_AudioController audioCon;
	
	// Audio
	public string soundImpact;
	/// <summary>
	/// These surface sounds are only consulted when impactsDifferentSurfaces is true, and they stay
	/// empty unless set on the prefab.
	/// </summary>
	public string soundHitWood=string.Empty;
	public string soundHitCeramic=string.Empty;
	public string soundHitThinSteel=string.Empty;
	public string soundHitThickSteel=string.Empty;
	public string soundHitMeat=string.Empty;
	public string soundDeath=string.Empty;
	public string soundMovement;
	public string soundRolling;
	public bool impactsDifferentSurfaces;

	private bool isPaused = false;
	private bool isAlive = true;
	/// <summary>
	/// Set while the rounded vertical velocity is zero, and used to start and stop the rolling
	/// sound on each change.
	/// </summary>
	private bool isGrounded = false;
	private float timeAlive;

	
	/// <summary>
	/// Caches the audio controller so Start can initialize it; a missing controller only logs a
	/// warning, because every later use checks for null.
	/// </summary>
	void Awake() {
		if(GetComponent<AI_AudioController>() != null) {
			audioCon = GetComponent<AI_AudioController>();
		}
		else {
			Debug.LogWarning(transform.name + " does not have an audioController attached");
		}
	}
	
	void Start () {
		sprite = gameObject.GetComponentInChildren<PackedSprite>();
		// Looks the sound system up by GameObject name, so the scene needs an object called
		// FMOD_StudioSystem.
		if(soundSystem == null) {
			GameObject ss = GameObject.Find("FMOD_StudioSystem");
			soundSystem = ss.GetComponent<FMOD_StudioSystem>();
		}
		// The movement sound is started once here, positioned every FixedUpdate and stopped
		// immediately in DestroyProjectile.
		if(soundMovement!=string.Empty) {
			movementSound = soundSystem.GetEvent(soundMovement);
			if(movementSound!= null) {
				movementSound.start();
			}
		}
		if(audioCon != null) {
			audioCon.Initialize();
		}
	}
	
	void FixedUpdate () {
		if(!isPaused) {
			if(selfPropelled) {
				// Speed is in units per second and is scaled by the step time.
				rigidbody.MovePosition(rigidbody.position + (transform.forward * speed * Time.deltaTime));
			}
			if(movementSound!=null) {
				movementSound.set3DAttributes(FMOD.Studio.UnityUtil.to3DAttributes(transform.position));
			}
			if(rollsOnGround) {
				// Rounds to two decimals so that tiny jitter counts as resting: -0.004 becomes 0
				// and counts as grounded, while 0.006 becomes 0.01 and does not.
				float vel = Mathf.Round(rigidbody.velocity.y * 100.0f)/100.0f;
				if(vel == 0 && !isGrounded) {
					isGrounded = true;
					StartRollingSound();
				}
				else if(vel == 0 && isGrounded) {
					float rollingSpeed = rigidbody.velocity.magnitude;
					// Maps speed onto a 0 to 1 sound parameter: a speed of 3 gives 0.6, and any
					// speed of 5 or more is clamped to 1.
					float rollSpeed = rollingSpeed*2.0f/10.0f;
					if(rollSpeed > 1) {
						rollSpeed = 1.0f;
					}
					UpdateRollingSound(rollSpeed);
				}
				else if(vel != 0 && isGrounded) {
					isGrounded = false;
					StopRollingSound();
				}
				// Rolling projectiles also probe a 0.7-unit sphere each step, so a Health object
				// within reach is hit even without a trigger or collision event. After the first
				// hit, isAlive stops any further hits.
				Collider[] hitCols = Physics.OverlapSphere(transform.position, 0.7f);
				foreach (Collider col in hitCols) {
			      	if(col.gameObject.GetComponent<ProjectilePassThrough>()==null) {
							if(isAlive) {
								if(col.transform.GetComponent<Health>()!=null) {
									Collide(col.collider);
								}
							}
					}
			   }
			}
			
			// The lifetime only advances while unpaused; when it expires the projectile plays its
			// impact sound and ends like a hit.
			timeAlive += Time.deltaTime;
			if (timeAlive >= lifeSpan && isAlive) {
				if(audioCon != null) audioCon.PlayOneShot(soundImpact);
				StartCoroutine(DestroyProjectile());
			}
		}
	}
	
	/// <summary>
	/// Objects tagged Enemy are hit only when hitsEnemies is set. Any other trigger, even one
	/// without Health, reaches Collide and ends the projectile.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.GetComponent<ProjectilePassThrough>()==null) {	
				if(isAlive) {
					if(other.transform.tag == "Enemy") {
						if(hitsEnemies) {
							Collide(other);
						}
					}
					else {
						Collide(other);
					}
				}
		}
	}
	
	/// <summary>
	/// Only colliding with a Health object ends the projectile; other contacts just play an impact
	/// sound, so the projectile keeps bouncing or rolling.
	/// </summary>
	void OnCollisionEnter(Collision other) {
		if(other.gameObject.GetComponent<ProjectilePassThrough>()==null) {
				if(isAlive) {
					if(other.transform.GetComponent<Health>()) { 
						Collide(other.collider);
					}
					else {
						PlayImpactSound(other.collider);
					}
				}
		}
	}

	void Collide(Collider other) {
		if(other.gameObject.GetComponent<Health>()) {
			Vector3 velocity = transform.forward;
			// The origin is placed one unit behind the projectile along its facing and is reported
			// as where the shot came from.
			Vector3 origin = transform.position - velocity * 1.0f;
			if(doesAOE) {
				AOEDamage(other);
			}
			else {
				Hit(other, transform.position, origin, damageType);
			}
		}
		else if(doesAOE) {
			AOEDamage(other);
		}
		// Bouncing projectiles skip this sound here because their contacts already play a bounce
		// sound from OnCollisionEnter.
		if(!bouncesOffWalls) {
			PlayImpactSound(other);
		}
		StartCoroutine(DestroyProjectile());
	}

	/// <summary>
	/// Creates a new event each time the projectile lands and starts it at full velocity;
	/// StopRollingSound fades it out and releases it.
	/// </summary>
	void StartRollingSound() {
		rollingSound = soundSystem.GetEvent(soundRolling);
		if(rollingSound != null) {
			 rollingSound.start();
			 rollingSound.setParameterValue("velocity", 1.0f);
		}
	}

	void StopRollingSound() {
		if(rollingSound!=null) {
			rollingSound.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
			rollingSound.release();
		}
	}
	
	void UpdateRollingSound(float rollingSpeed) {
		if(rollingSound != null) {
			 rollingSound.setParameterValue("velocity", rollingSpeed);
			 rollingSound.set3DAttributes(FMOD.Studio.UnityUtil.to3DAttributes(transform.position));
		}
	}

	void PlayImpactSound(Collider other) {
		if(impactsDifferentSurfaces) {
			// Thick steel is the fallback when the surface has no Audio_Impact or its type matches
			// none of the names below.
			string impactType = soundHitThickSteel;
			if(other.transform.GetComponent<Audio_Impact>()) {
				Audio_Impact surface = other.transform.GetComponent<Audio_Impact>();
				if(surface.impactType.ToString() == "wood") {
					impactType = soundHitWood;
				}
				else if(surface.impactType.ToString() == "ceramic") {
					impactType = soundHitCeramic;
				}
				else if(surface.impactType.ToString() == "steelthin") {
					impactType = soundHitThinSteel;
				}
				else if(surface.impactType.ToString() == "steelthick") {
					impactType = soundHitThickSteel;
				}
				else if(surface.impactType.ToString() == "meat") {
					impactType = soundHitMeat;
				}
			}
			if(bouncesOffWalls) {
				// Clamps speed to 10 and scales it to 0 to 1, so a speed of 4 gives 0.4 and a
				// speed of 25 gives 1.
				float pitch = rigidbody.velocity.magnitude;
				if(pitch > 10) {
					pitch = 10;
				}
				float velocity = pitch/10.0f;
				bounceSound = soundSystem.GetEvent(impactType);
				bounceSound.setParameterValue("velocity", velocity);
				bounceSound.set3DAttributes(FMOD.Studio.UnityUtil.to3DAttributes(transform.position));
				bounceSound.start();
				// Releasing the event right after starting it leaves it playing as a one-shot that
				// FMOD frees when it finishes.
				bounceSound.release();
			}
			else if(audioCon != null) {
				audioCon.PlayOneShot(impactType);
			}
		}
		else if(audioCon != null) {
			audioCon.PlayOneShot(soundImpact);
		}
	}

	/// <summary>
	/// Hits the direct target at its own position, then every Health collider within AOERange
	/// except that target and anything tagged Pickup.
	/// </summary>
	void AOEDamage(Collider other) {
			//do an sphere check
			if(other.transform.GetComponent<Health>()!=null) {
				Hit(other, other.transform.position, transform.position, damageType);
			}
			Collider[] hitCols = Physics.OverlapSphere(transform.position, AOERange);
			
			for (int i = 0; i < hitCols.Length; i++) {
				if(hitCols[i] != other && hitCols[i].transform.GetComponent<Health>()!=null && hitCols[i].transform.tag != "Pickup") {
					// Targets under 0.5 units away are hit without the ray test.
					if(CheckLineOfSight(hitCols[i]) || (Vector3.Distance(transform.position, hitCols[i].transform.position)<0.5f)) {
						Hit(hitCols[i], hitCols[i].transform.position, transform.position, damageType);
					}
				}
			}
	}
	
	/// <summary>
	/// Returns true only when the first collider on a ray from the projectile toward the target's
	/// centre is that target, so any object in between blocks the hit.
	/// </summary>
	bool CheckLineOfSight(Collider col) {
		RaycastHit m_Hit;
		Vector3 difference = col.transform.position-transform.position;
		Vector3 direction = difference.normalized;
		if(Physics.Raycast(transform.position, direction, out m_Hit)) {
				if(m_Hit.collider == col) {
					return true;
				}
				else return false;
		}
		else return false;
	}

	void Hit(Collider other, Vector3 impactPoint, Vector3 origin, string type = "bullet") {
		bool applyDamage = true;
		Hit_Manager hman = other.transform.GetComponent<Hit_Manager>();
		
		float damageTemp = damage;
		if(other.transform.tag == "Player" && reduceDamageToPlayer) {
			// For example, a damage of 4 with a ratio of 0.5 sends 2 to the player.
			damageTemp = damage*reduceDamageRatio;
		}
		// Objects carrying AI_PlacementVars take no damage when hitsEnemies is off, but the
		// projectile is still destroyed.
		if(other.transform.GetComponent<AI_PlacementVars>()!=null) {
			if(!hitsEnemies) {
				applyDamage = false;
			}
		}

		if(applyDamage) {
			hman.SendHit(damageTemp, damageType, impactPoint, origin, knockBack);
		}
		
		// Area damage calls Hit many times; each call starts the coroutine, but only the first
		// runs the cleanup.
		StartCoroutine(DestroyProjectile());
	}
	
	/// <summary>
	/// The first call hides the sprite, spawns the explosion, stops both loops at once and notifies
	/// other components; the object itself is destroyed 0.2 seconds later.
	/// </summary>
	IEnumerator DestroyProjectile() {
		if(isAlive) {
			isAlive = false;
			
			if(soundDeath != string.Empty && audioCon != null) {
				audioCon.PlayOneShot(soundDeath);
			}
			if(GetComponent<AI_CastShadowDown>()) {
				AI_CastShadowDown shadowCast = GetComponent<AI_CastShadowDown>();
				shadowCast.OnDeath();
			}
			
			if(sprite!=null) {
				sprite.Hide(true);
			}
			if(explosion!=null) {
				Instantiate(explosion, transform.position, Quaternion.identity);
			}
			if(movementSound!=null) {
				movementSound.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
				movementSound.release();
			}
			if(rollingSound!=null) {
				rollingSound.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
				rollingSound.release();
			}
			
			// DontRequireReceiver means nothing fails when no component handles OnDeath.
			SendMessage("OnDeath", SendMessageOptions.DontRequireReceiver);
		}
		yield return new WaitForSeconds(0.2f);
		Destroy(gameObject);
	}
	
	public void LaunchProjectile() {
		// A launch force of zero leaves the projectile to move only under its own speed and
		// physics.
		if(launchForce != 0.0f) {
			rigidbody.AddForce(transform.forward*launchForce);
		}
	}
	
	// Setters
	void SetDamage(float f) {
		damage = f;
	}
	
	void SetAOERange(float f) {
		AOERange = f;
		// A positive range turns on area damage; zero or a negative value leaves doesAOE
		// unchanged.
		if(f > 0.0f && !doesAOE) {
			doesAOE = true;
		}
	}
	
	public void SetDamageType(string s) {
		damageType = s;
	}
	
	/// <summary>
	/// Pausing freezes movement, sound updates, rolling checks and the lifetime in FixedUpdate,
	/// while trigger and collision handlers still run.
	/// </summary>
	public void SetIsPaused(bool b) {
		isPaused = b;
	}
}
