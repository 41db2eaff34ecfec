/*
 * Runs a first-person player's weapons. It holds a current weapon and an optional alternate, reads
 * fire and switch input each frame, fires the shot, applies damage modifiers by weapon category,
 * and keeps the 2D weapon sprite and the HUD in step. Awake finds scene objects by name and
 * creates the starting weapon instances. Initialize must be called before Update will react to
 * input. Shoot checks the cooldown, switch and sprint gates, spends ammo and hands off to
 * FireShot, which branches on the weapon's shot type. Several coroutines yield on _sync, so they
 * hold still while isPaused is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class WeaponManager : MonoBehaviour {

	/// <summary>
	/// Instantiated in Awake, then reassigned on pickup, switch and cheats. It keeps pointing at
	/// the prefab of whatever weapon is current and is what guiCon.UpdateCurrentWeapon receives.
	/// </summary>
	public Transform currWeaponPrefab;
	/// <summary>
	/// Left null in the inspector, Awake creates no alternate instance and hasAltWeapon stays
	/// false.
	/// </summary>
	public Transform altWeaponPrefab;
	public bool canMelee;
	private bool canCarry2Weapons;

	private Transform currWeapon;
	private Transform altWeapon;
	private Transform meleeWeapon;

	/// <summary>
	/// Attributes of the weapon in hand, and every firing path reads from it. SwitchWeapon swaps it
	/// with altWeaponAtt. Ammo changes land on the instance created in Awake or on pickup, not on
	/// the prefab.
	/// </summary>
	[System.NonSerialized]
	public WeaponAttributes currWeaponAtt;
	[System.NonSerialized]
	public WeaponAttributes altWeaponAtt;
	[System.NonSerialized]
	public WeaponAttributes meleeWeaponAtt;

	/// <summary>
	/// Root of the on-screen weapon sprites. iTween moves it for weapon switches and sprinting, and
	/// ChangeWeaponSprite returns it to GUIWeaponsPos as captured in Awake.
	/// </summary>
	private GameObject GUIWeapons;
	private Vector3 GUIWeaponsPos;
	/// <summary>
	/// True while ChangeWeaponSprite animates. While set it blocks Shoot, SwitchWeapon and a second
	/// ChangeWeaponSprite.
	/// </summary>
	private bool switchingWeapon;
	/// <summary>
	/// Points at whichever of the three PackedSprites SwitchSpriteSheet last made active. All shoot
	/// and empty animations play on it.
	/// </summary>
	private PackedSprite weaponSprite;	
 	private PackedSprite weaponSprite1;	
	private PackedSprite weaponSprite2;	
	private PackedSprite weaponSpriteLarge1;	
	private Camera mainCam;
	private bool isDead;
	/// <summary>
	/// Cleared for the length of each Cooldown coroutine, and Shoot does nothing while it is false.
	/// </summary>
	private bool canShoot = true;
	/// <summary>
	/// Consecutive automatic shots in the current trigger hold, which scales automatic scatter.
	/// Update resets it to zero when Fire1 is released.
	/// </summary>
	private int automaticBurstCount;	
	private GameObject GUIControl;
	private DecalFactory decalFactory;
	private CameraEffects cameraEffects;

	[System.NonSerialized]
	public float playerAccuracy;
	
	/// <summary>
	/// Counts dry-fire attempts, so Shoot can move from a no-ammo prompt to a change-weapon prompt.
	/// </summary>
	private int emptyShootCounter;

	private PlayerAudioController audioController;
	private CharacterVoiceController voiceCon;

	/// <summary>
	/// Together with loopingShotTimer, this makes Update replay shootSound at timeBetweenLoop
	/// intervals while an automatic weapon keeps firing.
	/// </summary>
	private bool loopingShootIsPlaying;
	private float loopingShotTimer;

	/// <summary>
	/// Read from GameControl in Initialize. It enables the refill-everything key in Update.
	/// </summary>
	private bool cheatsActive;

	private bool hasAltWeapon;
	
	private GUIController guiCon;
	private ReticleController reticleCon;
	
	[System.NonSerialized]
	public float pistolDamageModifier = 100;
	[System.NonSerialized]
	public float rifleDamageModifier = 100;
	[System.NonSerialized]
	public float shotgunDamageModifier = 100;
	[System.NonSerialized]
	public float explosiveDamageModifier = 100;
	[System.NonSerialized]
	public float energyDamageModifier = 100;
	[System.NonSerialized]
	public float meleeDamageModifier = 100;

	/// <summary>
	/// Rest position of the weapon sprites, captured in Initialize. Sprint tweens return here, and
	/// the off-screen point used when switching weapons is derived from it.
	/// </summary>
	private Vector3 guiWeaponPos;
	public int ammoPickupModifier { get; set; }
	private bool isPaused;
	private bool isSprinting;
	/// <summary>
	/// Update ignores all input until Initialize sets this.
	/// </summary>
	private bool isInitialized;

	/// <summary>
	/// GameObject.Find returns null when a name is absent, so the scene must contain Weapons,
	/// WeaponSprite1, WeaponSprite2 and WeaponSpriteLarge1, or the member access that follows
	/// throws.
	/// </summary>
	void Awake () {
		mainCam = this.GetComponentInChildren<Camera>();

		GUIWeapons = GameObject.Find("Weapons");
		GUIWeaponsPos = GUIWeapons.transform.position;
		GameObject weaponSpriteMain = GameObject.Find("WeaponSprite1");
		// weaponSprite and weaponSprite1 start as the same component. Only weaponSprite is later
		// retargeted by SwitchSpriteSheet.
		weaponSprite = weaponSpriteMain.GetComponent<PackedSprite>();
		weaponSprite1 = weaponSpriteMain.GetComponent<PackedSprite>();
		weaponSprite2 = GameObject.Find("WeaponSprite2").GetComponent<PackedSprite>();
		weaponSpriteLarge1 = GameObject.Find("WeaponSpriteLarge1").GetComponent<PackedSprite>();
		cameraEffects = this.gameObject.GetComponent<CameraEffects>();

		currWeapon = Instantiate(currWeaponPrefab) as Transform;
		currWeaponAtt = currWeapon.GetComponent<WeaponAttributes>();
		
		if(altWeaponPrefab != null) {
			altWeapon = Instantiate(altWeaponPrefab) as Transform;
			altWeaponAtt = altWeapon.GetComponent<WeaponAttributes>();
			hasAltWeapon = true;
		}
		
		audioController = this.gameObject.GetComponent<PlayerAudioController>();
		voiceCon = this.GetComponent<CharacterVoiceController>();
		// Only an owner tagged Player looks up GUIControl. Otherwise guiCon and reticleCon stay
		// null, and the HUD methods below expect them to be set.
		if(this.gameObject.tag == "Player") {
			GUIControl = GameObject.Find ("GUIControl");
			if(GUIControl == null) {
				Debug.LogError("GUIControl cannot be found");
			} else {
				guiCon = GUIControl.GetComponent<GUIController>();
				reticleCon = GUIControl.GetComponent<ReticleController>();
			}
		}		
	}
	
	void Start () {	
	}

	/// <summary>
	/// Wires in the decal factory and the cheat flag from GameControl, shows the current weapon's
	/// sprite sheet and animation, records the sprite rest position and fills the HUD. The last
	/// step opens the Update gate.
	/// </summary>
	public void Initialize() {
		GameObject gameControl = GameObject.Find("GameControl");
		if(gameControl != null) {
			decalFactory = gameControl.GetComponent<DecalFactory>();
			
			CheatsActive cheats = gameControl.GetComponent<CheatsActive>();
			cheatsActive = cheats.GetCheatsActive();
		}
		else {
			Debug.LogWarning("There is no GameControl object in this scene");
		}
		
		SwitchSpriteSheet(currWeaponAtt.animationSpriteSheet);
		weaponSprite.DoAnim(currWeaponAtt.animationName);
		guiWeaponPos = GUIWeapons.transform.position;
		guiCon.UpdateCurrentWeapon(currWeaponPrefab, currWeaponAtt.currAmmo);
		UpdateGUI();
		
		isInitialized = true;
	}

	/// <summary>
	/// Input is ignored entirely while dead, paused or not yet initialized.
	/// </summary>
	void Update () {
		if(!isDead && !isPaused && isInitialized) {
			// player is able to shoot next round on mouse up if weapon is NOT automatic
			if(Input.GetButtonDown("Fire1")) {
				// A press fires non-automatic weapons once per click. An empty automatic also goes
				// through Shoot here, so its dry-fire sound and notice happen once per press
				// rather than every held frame.
				if(currWeaponAtt.shotAction.ToString() != "Automatic" || currWeaponAtt.shotAction.ToString() == "Automatic" && currWeaponAtt.currAmmo == 0) {
					// A zero time scale means time is frozen, and no shot is taken then.
					if(Time.timeScale != 0)
						Shoot();
				}
			}
			// player can still shoot next shot is weapon is automatic
			if(Input.GetButton("Fire1")) {
				// Holding Fire1 calls Shoot every frame for a loaded automatic. The real fire rate
				// is set by the Cooldown gate inside Shoot.
				if(currWeaponAtt.shotAction.ToString() == "Automatic" && currWeaponAtt.currAmmo > 0 && Time.timeScale != 0) {
					Shoot();
				}
			}
			
			// Resetting the burst count makes the next burst start with zero scatter again.
			if(Input.GetButtonUp("Fire1") && automaticBurstCount > 0) {
				automaticBurstCount = 0;
				StopLoopingShootSound();
			}
			
			//switch weapons
			if(Input.GetAxis("Mouse ScrollWheel") < 0 || Input.GetAxis("Mouse ScrollWheel") > 0){  
	       		SwitchWeapon();
	  		}
			// Both number keys toggle, so pressing 1 or 2 does not pick a particular slot.
			if(Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Alpha2)) {
				SwitchWeapon();
			}
			if(Input.GetButtonDown("SwitchWeapons")) {
				SwitchWeapon();
			}
			
			if(cheatsActive && Input.GetKeyDown("h")) {
				MaxEverything();
			}
			
			
			//loop short gun sound
			if(loopingShootIsPlaying) {
				if(currWeaponAtt.currAmmo == 0) {
					StopLoopingShootSound();
				}
				loopingShotTimer += Time.deltaTime;
				
				if(loopingShotTimer > currWeaponAtt.timeBetweenLoop && currWeaponAtt.currAmmo > 0) {
					audioController.PlayOneShot2D(currWeaponAtt.shootSound);
					loopingShotTimer = 0;
				}
			}
		}
	}
		
	/// <summary>
	/// Every gate must pass: cooldown over, no switch in progress, not sprinting. Shots go along
	/// the camera's forward vector.
	/// </summary>
	private void Shoot() {
		if(canShoot) {
			if(!switchingWeapon) {
				if(!isSprinting) {
					Vector3 dir = mainCam.transform.forward;
					
					float acc = playerAccuracy + currWeaponAtt.spread;
					
					// Scatter grows with the burst. The penalty is count/8: shot 1 has count 0, so
					// penalty 0 and a dead-straight shot. Count 4 gives 0.5, and from count 8 on
					// it is 1, the full range of acc.
					if(currWeaponAtt.shotAction.ToString() == "Automatic") {						
						float modifier = 8;
						float autoPenalty = 1 - ((modifier-automaticBurstCount)/modifier);
						if(automaticBurstCount > modifier)
							autoPenalty = 1f;
						
						automaticBurstCount++;
						
						acc *= autoPenalty;
						// Each axis gets its own random offset, so the direction is jittered
						// within a cube rather than a cone. It is not normalized, which
						// Physics.Raycast accepts.
						dir.x += UnityEngine.Random.Range(-acc, acc);
						dir.y += UnityEngine.Random.Range(-acc, acc);
						dir.z += UnityEngine.Random.Range(-acc, acc);
					}
					
					if(acc < 0)
						acc = 0;
					
					// check to see if weapon has ammo
					if(currWeaponAtt.currAmmo > 0 && currWeaponAtt.shotType.ToString() != "Melee") {
						currWeaponAtt.currAmmo--;
						// The no-ammo notice fires as the last round leaves, not on the next pull.
						if(currWeaponAtt.currAmmo == 0)
							guiCon.NoAmmoNotification();
						
						switch(currWeaponAtt.shotAction.ToString()) {
							case "Single":
								FireShot(dir);
								break;
							case "Automatic":
								FireShot(dir);
								// Only the first automatic shot starts the sound here. Update
								// keeps it going after that.
								if(!loopingShootIsPlaying) {
									loopingShootIsPlaying = true;
									audioController.PlayOneShot2D(currWeaponAtt.shootSound);
								}
								break;
							case "Burst":
								break;
						}
					
						// Paused time does not count toward the cooldown, because of the _sync
						// waits inside Cooldown.
						StartCoroutine(Cooldown(currWeaponAtt.cooldown));
						UpdateGUI();
					}
					else if(currWeaponAtt.shotType.ToString() == "Melee") {
						FireShot (dir);
						StartCoroutine(Cooldown(currWeaponAtt.cooldown));
					}
					else {
						emptyShootCounter++;
						
						SendMessage("PlayOneShot", currWeaponAtt.outOfAmmoSound, SendMessageOptions.DontRequireReceiver);

						// With a loaded alternate weapon, the first two dry pulls show the no-ammo
						// notice and the third and later ones suggest switching. Without an
						// alternate, or if it is also empty, the no-ammo notice always shows.
						if(!hasAltWeapon)
							guiCon.NoAmmoNotification();
						else if(emptyShootCounter < 3 || altWeaponAtt.currAmmo == 0)
							guiCon.NoAmmoNotification();
						else if(altWeaponAtt.currAmmo > 0 && hasAltWeapon)
							guiCon.ChangeWeaponNotification();
						
						// Empty-click animations follow the naming rule animationName plus
						// "_empty". The shoot animations in FireShot use "_shoot".
						string s = currWeaponAtt.animationName+"_empty";
						weaponSprite.PlayAnim(s);					
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Delays the shot sound by delayBeforeFire so it lines up with the firing animation.
	/// </summary>
	IEnumerator PlayShootSound(float delay) {
		yield return new WaitForSeconds(delay);
		audioController.PlayOneShot2D(currWeaponAtt.shootSound);
	}

	IEnumerator PlayMeleeImpactSound(float delay, string impactSoundID, Vector3 pos) {
		yield return new WaitForSeconds(delay);
		audioController.PlaySoundAtPos(impactSoundID, pos);
	}

	IEnumerator StartMeleeCamShake(float delay) {
		yield return new WaitForSeconds(delay);
		cameraEffects.Kickback(currWeaponAtt.camShakeX,
							   currWeaponAtt.camShakeY,
							   currWeaponAtt.camShakeLength);
	}

	/// <summary>
	/// The rotation faces into the surface. The 0.1 offset along the normal keeps the effect out of
	/// the geometry.
	/// </summary>
	IEnumerator PlayMeleeImpactFX(float delay, RaycastHit hit) {
		yield return new WaitForSeconds(delay);
		Quaternion rot = Quaternion.LookRotation(-hit.normal);
		Vector3 offset = hit.normal * 0.1f;
		Instantiate(currWeaponAtt.shotImpactFX, hit.point + offset, rot);
	}
	
	/// <summary>
	/// Plays the shoot animation, then resolves the shot according to shotType. Every branch except
	/// Melee and Beam applies camera kickback.
	/// </summary>
	private void FireShot(Vector3 fwd) {
		string s = currWeaponAtt.animationName+"_shoot";
		weaponSprite.PlayAnim(s);		

		// Looping weapons get their sound from the Update loop instead.
		if(!currWeaponAtt.shootSoundLoops) {
			float delay = currWeaponAtt.delayBeforeFire;
			StartCoroutine(PlayShootSound(delay));
		}
		
		switch(currWeaponAtt.shotType.ToString()) {
			case "Raycast":
				RaycastHit hit;
				// A damage type other than Handgun or Rifle keeps modifier 1 here. For example,
				// rifleDamageModifier 120 gives 1.2.
				float modifier = 1;
				
				if(currWeaponAtt.damageType.ToString() == "Handgun") {
					modifier = pistolDamageModifier*0.01f;
				}
				else if(currWeaponAtt.damageType.ToString() == "Rifle") {
					modifier = rifleDamageModifier*0.01f;
				}

				// The ray has no length limit. A target with Hit_Manager gets falloff damage from
				// RangedDamage, and anything else gets impact effects and a bullet-hole decal.
				if(Physics.Raycast (mainCam.transform.position, fwd, out hit)) {
					if(hit.transform.GetComponent<Hit_Manager>()) {
						float dam = RangedDamage(hit);
						dam = dam * modifier;
						Hit_Manager hm = hit.transform.GetComponent<Hit_Manager>();
						hm.SendHit(dam, currWeaponAtt.damageType.ToString(), hit.point, this.transform.position, currWeaponAtt.knockBack); 
					}
					else {
						Instantiate(currWeaponAtt.shotImpactFX, hit.point, Quaternion.identity);
						SpawnBulletHole(hit, "Bullet");
					}
					//spawn tracer randomly
					int rand = UnityEngine.Random.Range(0,10);
					if(rand<7)
						SpawnTracer(hit.point);
					
					string sound = GetSurfaceImpactSound(hit.collider);
					audioController.PlaySoundAtPos(sound, hit.point);
				}
				cameraEffects.Kickback(currWeaponAtt.camShakeX, currWeaponAtt.camShakeY, currWeaponAtt.camShakeLength);
				
				CheckAmmo();
				break;
			case "Projectile":
				// x and y are viewport coordinates from 0 to 1. z is the distance past the near
				// clip plane, so the projectile appears at the weapon's muzzle spot on screen.
				Vector3 spawnPoint = mainCam.ViewportToWorldPoint(new Vector3(currWeaponAtt.shotSpawnPoint.x, currWeaponAtt.shotSpawnPoint.y, (mainCam.nearClipPlane + currWeaponAtt.shotSpawnPoint.z)));
				// When the crosshair ray hits something, the projectile is turned toward that
				// point, so a muzzle offset from the camera still converges on the aim.
				bool aimed = Physics.Raycast (mainCam.transform.position, fwd, out hit);
				Transform clone = Instantiate(currWeaponAtt.projectilePrefab, spawnPoint, mainCam.transform.rotation) as Transform;
				Projectile myClone = clone.GetComponent<Projectile>();
				// Projectile damage always uses the explosive modifier, whatever the damage type.
				// For example, damage 50 at modifier 150 sends 75.
				clone.SendMessage("SetDamage", currWeaponAtt.damage * (explosiveDamageModifier*0.01f), SendMessageOptions.DontRequireReceiver);
				//at open sky the projectile flies on where the camera looks
				if(aimed)
					clone.transform.LookAt(hit.point);
				myClone.SetDamageType(currWeaponAtt.GetDamageType());
				myClone.LaunchProjectile();
				cameraEffects.Kickback(currWeaponAtt.camShakeX, currWeaponAtt.camShakeY, currWeaponAtt.camShakeLength);

				CheckAmmo();

				break;
			// The first pellet flies straight along fwd. Every later pellet is jittered by the
			// weapon spread on each axis, with negative spread treated as zero.
			case "Spread":	
				Vector3 newfwd = fwd;
				int soundCounter = 0;
				for(int i=0; i<currWeaponAtt.shotCount; i++) {
					float localSpread = currWeaponAtt.spread;
					if(localSpread<0)
						localSpread = 0;

					if(i != 0) {
						newfwd.x = fwd.x + UnityEngine.Random.Range(-localSpread, localSpread);
						newfwd.y = fwd.y + UnityEngine.Random.Range(-localSpread, localSpread);
						newfwd.z = fwd.z + UnityEngine.Random.Range(-localSpread, localSpread);
					}
					
					if (Physics.Raycast (mainCam.transform.position, newfwd, out hit)) {
						// Pellets that land beyond maxRange do no damage and leave no decal, but
						// they can still trigger an impact sound below.
						if(hit.distance < currWeaponAtt.maxRange) {
							if(hit.transform.GetComponent<Hit_Manager>()) {
								float dam = RangedDamage(hit);
								dam = dam * (shotgunDamageModifier*0.01f);
								Hit_Manager hm = hit.transform.GetComponent<Hit_Manager>();
								hm.SendHit(dam, currWeaponAtt.damageType.ToString(), hit.point, this.transform.position, currWeaponAtt.knockBack);
							}
							else if(hit.transform.tag != "Enemy") {
								//only spawn one particle effect if shotgun
								if(i == 0)
									Instantiate(currWeaponAtt.shotImpactFX, hit.point, Quaternion.identity);
								SpawnBulletHole(hit, "Shotgun");
							}
						}
						
						// The counter plays a sound on 1 of every 5 hitting pellets. With 8 hits,
						// the 1st and 6th make sound.
						if(soundCounter > 4)
							soundCounter = 0;
						if(soundCounter == 0) {
							//play one shot per a few pellets
							string sound = GetSurfaceImpactSound(hit.collider);
							audioController.PlaySoundAtPos(sound, hit.point);
						}
						soundCounter++;
					}
				}
				cameraEffects.Kickback(currWeaponAtt.camShakeX, currWeaponAtt.camShakeY, currWeaponAtt.camShakeLength);

				CheckAmmo();
				
				break;
			case "Beam":
				CheckAmmo();
				break;
			case "Melee":
				// Melee runs as a coroutine so the hit lands after meleeImpactDelay instead of on
				// the click frame.
				StartCoroutine(FireMelee(fwd));
				break;
		}
	}
	
	IEnumerator FireMelee(Vector3 fwd) {
		// do this routine to prevent players from shooting again a certain distance away
			yield return _sync();
		yield return new WaitForSeconds(currWeaponAtt.meleeImpactDelay);
			yield return _sync();

		float modifier = meleeDamageModifier*0.01f;
		float damage = currWeaponAtt.damage * modifier;
		
		bool hitSomething = false;
		Vector3 origin = transform.position;
		
		// populate an overlapsphere in case two enemies are side by side
		Collider[] hitColliders = Physics.OverlapSphere(origin, (currWeaponAtt.AoE + 0.4f));
		List<Transform> hitEnemies = new List<Transform>();
		
		// check for AOE (sweep)
		if(currWeaponAtt.AoE > 0) {
			foreach(Collider col in hitColliders) {
				// if we hit an enemy and he is in range
				if(col.transform.GetComponent<Hit_Manager>() && col.transform.tag != "Player" && Vector3.Distance(col.transform.position, mainCam.transform.position) < currWeaponAtt.maxRange + 0.7f) {
					
					// Renderer.isVisible is true if any camera renders the object. CanSeeTarget
					// then adds a line-of-sight test from the camera.
					MeshRenderer rend = col.GetComponent<MeshRenderer>();
					if(rend == null)
						rend = col.GetComponentInChildren<MeshRenderer>();
					if(rend.isVisible && CanSeeTarget(col.transform)) {
						Hit_Manager hitManager = col.GetComponent<Hit_Manager>();
						hitManager.SendHit(damage, currWeaponAtt.damageType.ToString(), col.transform.position, this.transform.position, currWeaponAtt.knockBack);
						// Recording swept enemies stops the forward ray from hitting them a second
						// time.
						hitEnemies.Add(col.transform);
					}
				}
				// if we hit an object in the hitCollider (not enemy)
				if (col.transform.tag != "Player" && !col.transform.GetComponent<Drop>()) {
					cameraEffects.Kickback(currWeaponAtt.camShakeX, currWeaponAtt.camShakeY, currWeaponAtt.camShakeLength);
					// World and door colliders get no impact effect. A ray from the camera toward
					// the collider's centre finds the surface point for the effect and sound.
					if(col.transform.tag != "World" && col.transform.tag != "DoorElevator" && col.transform.tag != "Door" && Vector3.Distance(col.transform.position, mainCam.transform.position) < currWeaponAtt.maxRange + 0.7f) {
						// spawn an appropriate mallet impact
						RaycastHit colHit;
						if(Physics.Raycast (mainCam.transform.position, col.transform.position - mainCam.transform.position, out colHit)) {
							Quaternion rot = Quaternion.LookRotation(-colHit.normal);
							Vector3 offset = colHit.normal * 0.1f;
							Instantiate(currWeaponAtt.shotImpactFX, colHit.point + offset, rot);
							StartCoroutine(PlayMeleeImpactSound(0f, GetSurfaceImpactSound(colHit.collider), colHit.transform.position));
						}
						hitSomething = true;
					}
				}
			}
		}

		// perform a forward raycast to check for targets
		RaycastHit hit;
		// Range here is measured to the hit object's transform, not to the hit point. Hit_Manager
		// is optional, so a prop in reach still gets impact effects without damage.
		if(Physics.Raycast (mainCam.transform.position, fwd, out hit) && Vector3.Distance(mainCam.transform.position, hit.transform.position) < currWeaponAtt.maxRange && hit.transform.tag != "World" && hit.transform.tag != "DoorElevator" && hit.transform.tag != "Door" && !hitEnemies.Contains(hit.transform)) {
			// send Hit_Manager a hit, spawn the impact FX, and play impact
			hitSomething = true;
			cameraEffects.Kickback(currWeaponAtt.camShakeX, currWeaponAtt.camShakeY, currWeaponAtt.camShakeLength);
			Hit_Manager hitManager = hit.transform.GetComponent<Hit_Manager>();
			if(hitManager != null) hitManager.SendHit(damage, currWeaponAtt.damageType.ToString(), hit.transform.position, this.transform.position, currWeaponAtt.knockBack);
			Quaternion rot = Quaternion.LookRotation(-hit.normal);
			Vector3 offset = hit.normal * 0.1f;
			Instantiate(currWeaponAtt.shotImpactFX, hit.point + offset, rot);
			StartCoroutine(PlayMeleeImpactSound(0f, GetSurfaceImpactSound(hit.collider), hit.transform.position));
		}
		
		// if we missed everything but there are colliders present on the screen
		RaycastHit colHit2;
		// Fallback when nothing counted as a hit but colliders were nearby. A forward hit within
		// maxRange on an object without Health gets only an effect and a sound, for example a
		// swing at a crate.
		if(!hitSomething && hitColliders.Length > 0 && Physics.Raycast (mainCam.transform.position, mainCam.transform.forward, out colHit2) && Vector3.Distance(mainCam.transform.position, colHit2.point) < currWeaponAtt.maxRange && colHit2.transform.GetComponent<Health>() == null) {
			Quaternion rot = Quaternion.LookRotation(-colHit2.normal);
			Vector3 offset = colHit2.normal * 0.1f;
			Instantiate(currWeaponAtt.shotImpactFX, colHit2.point + offset, rot);
			StartCoroutine(PlayMeleeImpactSound(0f, GetSurfaceImpactSound(colHit2.collider), colHit2.transform.position));
		}
	}
	
	/// <summary>
	/// A Linecast that hits nothing leaves rayHit.transform null and the result true. Otherwise the
	/// target counts as visible only if the first thing struck is its own transform.
	/// </summary>
	private bool CanSeeTarget(Transform t) {
		bool isVisible = true;
		RaycastHit rayHit;
		if(Physics.Linecast (mainCam.transform.position, t.position, out rayHit)) {
			isVisible = false;
		}
		if(rayHit.transform == t)
			isVisible = true;

		return isVisible;
	}
	
	/// <summary>
	/// Sends the hit after pause-aware waits. Damage type and knockback come from whatever weapon
	/// is current when it fires.
	/// </summary>
	IEnumerator SendDelayedMeleeHit(Transform t, float dam) {
		// do this routine to prevent players from shooting again a certain distance away
		yield return _sync();
		yield return new WaitForSeconds(0f);
		yield return _sync();
		Hit_Manager hitManager = t.GetComponent<Hit_Manager>();
		hitManager.SendHit(dam, currWeaponAtt.damageType.ToString(), t.position, this.transform.position, currWeaponAtt.knockBack);
	}
	
	/// <summary>
	/// maxAmmo/5 is integer division. With maxAmmo 12 the limit is 2, so the warning shows at 1 or
	/// 0 rounds.
	/// </summary>
	private void CheckAmmo() {
		if(currWeaponAtt.currAmmo < (currWeaponAtt.maxAmmo/5)) {
			guiCon.LowAmmoNotification();
		}
	}
	
	/// <summary>
	/// The int cast truncates toward zero, so 7.9 becomes 7 and -1.5 becomes -1.
	/// </summary>
	private float RoundUpDamage(float d) {
		int dInt = (int)d;
		float dam = dInt;
		
		return dam;
	}
	
	/// <summary>
	/// Full damage applies between minDamageRange and maxDamageRange. Past maxDamageRange it falls
	/// linearly to zero at maxRange, and below minDamageRange it rises linearly from zero. Example:
	/// damage 40, ranges 20 and 60, distance 40 gives 40 × (1 − 20/40) = 20. The result is never
	/// below minDamage.
	/// </summary>
	private float RangedDamage(RaycastHit hit) {
		float dam = currWeaponAtt.damage;
		
		if(hit.distance > currWeaponAtt.maxDamageRange) {
			dam = currWeaponAtt.damage * (1-((hit.distance-currWeaponAtt.maxDamageRange)/(currWeaponAtt.maxRange-currWeaponAtt.maxDamageRange)));
		}
		else if(hit.distance < currWeaponAtt.minDamageRange) {
			dam = currWeaponAtt.damage * (hit.distance/currWeaponAtt.minDamageRange);
		}
		
		if(dam < currWeaponAtt.minDamage) {
			dam = currWeaponAtt.minDamage;
		}
		
		return dam;
	}
	
	/// <summary>
	/// Wood is the default when the collider has no Audio_Impact or an unlisted impact type.
	/// </summary>
	private string GetSurfaceImpactSound(Collider col) {
		string soundToPlay = currWeaponAtt.soundHitWood;
		
		if(col.transform.GetComponent<Audio_Impact>()) {
			Audio_Impact impactController = col.transform.GetComponent<Audio_Impact>();
			if(impactController.impactType.ToString() == "wood")
				soundToPlay = currWeaponAtt.soundHitWood;
			else if(impactController.impactType.ToString() == "ceramic")
				soundToPlay = currWeaponAtt.soundHitCeramic;
			else if(impactController.impactType.ToString() == "steelthin")
				soundToPlay = currWeaponAtt.soundHitThinSteel;
			else if(impactController.impactType.ToString() == "steelthick")
				soundToPlay = currWeaponAtt.soundHitThickSteel;
			else if(impactController.impactType.ToString() == "meat")
				soundToPlay = currWeaponAtt.soundHitMeat;
		}
		
		return soundToPlay;
	}
	
	/// <summary>
	/// Drops the current weapon as a pickup at the given x and z, 0.7 below the player, carrying
	/// its ammo. It then adopts t's WeaponAttributes, so t must be non-null despite its default.
	/// </summary>
	public void ChangeCurrentWeapon(WeaponAttributes w, Vector3 originalPosition, Transform t = null) {
		// Needs a prefab under Resources/Drops with the same name as the current weapon's
		// pickupPrefab.
		GameObject wep = (GameObject)Resources.Load("Drops/"+currWeaponAtt.pickupPrefab.name);
		originalPosition = new Vector3(originalPosition.x, transform.position.y - 0.7f, originalPosition.z);
		GameObject drop = (GameObject)Instantiate(wep, originalPosition, Quaternion.identity);
		drop.SendMessage("SetCurrentAmmo", currWeaponAtt.currAmmo, SendMessageOptions.DontRequireReceiver);
		
		currWeaponAtt = t.GetComponent<WeaponAttributes>();
		currWeaponPrefab = t;

		StartCoroutine(ChangeWeaponSprite(w.animationName));
		voiceCon.PickupWeaponEmote();
		ChangeReticleSprite();
		guiCon.UpdateCurrentWeapon(currWeaponPrefab, currWeaponAtt.currAmmo);
		UpdateGUI();
	}
	
	/// <summary>
	/// Fills the alternate slot directly. No drop is spawned and the sprite is not changed.
	/// </summary>
	public void PickupAlternateWeapon(WeaponAttributes w, Transform t) {
		altWeaponAtt = w;
		altWeaponPrefab = t;
		hasAltWeapon = true;
		voiceCon.PickupWeaponEmote();
		UpdateGUI();
	}
	
	/// <summary>
	/// Swaps attribute and prefab pairs between the two slots. It does nothing without an alternate
	/// or while a switch animation runs.
	/// </summary>
	private void SwitchWeapon() {
		if(!switchingWeapon) {
			if(hasAltWeapon) {
				WeaponAttributes t = currWeaponAtt;
				Transform t2 = currWeaponPrefab;
				currWeaponAtt = altWeaponAtt;
				currWeaponPrefab = altWeaponPrefab;
				altWeaponAtt = t;
				altWeaponPrefab = t2;
				
				guiCon.UpdateCurrentWeapon(currWeaponPrefab, currWeaponAtt.currAmmo);
				ChangeReticleSprite();
				StartCoroutine(ChangeWeaponSprite(currWeaponAtt.animationName));
	
				SendMessage("PlayOneShot", (currWeaponAtt.switchSound), SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	/// <summary>
	/// Sets switchingWeapon, slides the sprites 1.8 units down over 0.23 s, changes sprite sheet
	/// and HUD, then slides back. Shooting stays blocked until the return tween starts.
	/// </summary>
	IEnumerator ChangeWeaponSprite(string anim) {
		if(!switchingWeapon) {
				yield return _sync();
			switchingWeapon = true;
			Vector3 weaponOffScreen = new Vector3(guiWeaponPos.x, guiWeaponPos.y - 1.8f, guiWeaponPos.z);
			float switchTime = 0.23f;
			iTween.MoveTo(GUIWeapons, iTween.Hash("position", weaponOffScreen, "time", switchTime));
			yield return new WaitForSeconds(switchTime);
				yield return _sync();
			SwitchSpriteSheet(currWeaponAtt.animationSpriteSheet);
			weaponSprite.DoAnim(currWeaponAtt.animationName);
			UpdateGUI();
			
			iTween.MoveTo(GUIWeapons, iTween.Hash("position", GUIWeaponsPos, "time", switchTime));
			switchingWeapon = false;
		}
	}
	
	/// <summary>
	/// The active sheet goes to local depth 2 and the others to y -1000. An unknown sheet name
	/// leaves all three where they are and weaponSprite unchanged.
	/// </summary>
	private void SwitchSpriteSheet(string s) {
		Vector3 offScreen = new Vector3(0,-1000,0);
		if(s == "weaponSprite1") {
			weaponSprite = weaponSprite1;
			weaponSprite1.transform.localPosition = new Vector3(0, 0, 2);
			weaponSprite2.transform.localPosition = offScreen;
			weaponSpriteLarge1.transform.localPosition = offScreen;
		}
		else if(s == "weaponSprite2") {
			weaponSprite = weaponSprite2;
			weaponSprite2.transform.localPosition = new Vector3(0, 0, 2);
			weaponSprite1.transform.localPosition = offScreen;
			weaponSpriteLarge1.transform.localPosition = offScreen;
		}
		else if(s == "weaponSpriteLarge1") {
			weaponSprite = weaponSpriteLarge1;
			weaponSpriteLarge1.transform.localPosition = new Vector3(-0.5f, 0.5f, 2);
			weaponSprite1.transform.localPosition = offScreen;
			weaponSprite2.transform.localPosition = offScreen;
		}
	}
	
	private void MoveWeaponSpriteToSprint() {
		Vector3 sprintPos = new Vector3(guiWeaponPos.x, guiWeaponPos.y - 0.5f, guiWeaponPos.z);
		float time = 0.5f;
		iTween.MoveTo(GUIWeapons, iTween.Hash("position", sprintPos, "time", time));
	}
	
	private void ReturnWeaponSpriteAfterSprint() {
		float time = 0.5f;
		iTween.MoveTo(GUIWeapons, iTween.Hash("position", guiWeaponPos, "time", time));
	}
	
	/// <summary>
	/// Each _sync waits until isPaused is false and then to the end of a frame. The cooldown lasts
	/// t plus at least two frame ends, plus any paused time.
	/// </summary>
	IEnumerator Cooldown(float t) {
		canShoot = false;
		yield return _sync();
		yield return new WaitForSeconds(t);
		yield return _sync();
		canShoot = true;
	}
	
	/// <summary>
	/// Ammo is sent as separate strings such as "12/" and "30". Melee weapons show blanks, and a
	/// missing alternate shows animation "none".
	/// </summary>
	public void UpdateGUI() {
		string curAmmo = string.Empty;
		string curMax = string.Empty;
		string curAnim = string.Empty;
		
		if(currWeaponAtt.shotType.ToString() != "Melee") {
			curAmmo = currWeaponAtt.currAmmo.ToString()+"/";
			curMax = currWeaponAtt.maxAmmo.ToString();
		}
		curAnim = currWeaponAtt.animationName;
		GUIControl.SendMessage("UpdateCurAmmoAnim", curAnim, SendMessageOptions.DontRequireReceiver);
		GUIControl.SendMessage("UpdateCurAmmo", curAmmo, SendMessageOptions.DontRequireReceiver);
		GUIControl.SendMessage("UpdateCurAmmoMax", curMax, SendMessageOptions.DontRequireReceiver);
		
		if(hasAltWeapon) {
			curAmmo = altWeaponAtt.currAmmo.ToString()+"/";
			curMax = altWeaponAtt.maxAmmo.ToString();
			curAnim = altWeaponAtt.animationName;
			if(altWeaponAtt.shotType.ToString() == "Melee") {
				curAmmo = string.Empty;
				curMax = string.Empty;
			}
		}
		else {
			curAmmo = string.Empty;
			curMax = string.Empty;
			curAnim = "none";
		}
		GUIControl.SendMessage("UpdateAltAmmoAnim", curAnim, SendMessageOptions.DontRequireReceiver);
		GUIControl.SendMessage("UpdateAltAmmo", curAmmo, SendMessageOptions.DontRequireReceiver);
		GUIControl.SendMessage("UpdateAltAmmoMax", curMax, SendMessageOptions.DontRequireReceiver);
		
		UpdateGUIWeaponBuffs();
	}
	
	/// <summary>
	/// Melee is checked by shot type before damage type. A weapon at modifier 125 shows a buff of
	/// 25.
	/// </summary>
	private void UpdateGUIWeaponBuffs() {
		int currMod = 0;
		int altMod = 0;
		
		if(currWeaponAtt.shotType.ToString() == "Melee")
			currMod = (int)meleeDamageModifier;
		else if(currWeaponAtt.damageType.ToString() == "Handgun")
			currMod = (int)pistolDamageModifier;
		else if(currWeaponAtt.damageType.ToString() == "Rifle")
			currMod = (int)rifleDamageModifier;
		else if(currWeaponAtt.damageType.ToString() == "Shotgun")
			currMod = (int)shotgunDamageModifier;
		else if(currWeaponAtt.damageType.ToString() == "Explosive")
			currMod = (int)explosiveDamageModifier;
			
		if(hasAltWeapon) {
			if(altWeaponAtt.shotType.ToString() == "Melee")
				altMod = (int)meleeDamageModifier;
			else if(altWeaponAtt.damageType.ToString() == "Handgun")
				altMod= (int)pistolDamageModifier;
			else if(altWeaponAtt.damageType.ToString() == "Rifle")
				altMod = (int)rifleDamageModifier;
			else if(altWeaponAtt.damageType.ToString() == "Shotgun")
				altMod = (int)shotgunDamageModifier;
			else if(altWeaponAtt.damageType.ToString() == "Explosive")
				altMod = (int)explosiveDamageModifier;
		}
		
		GUIController guiCon = GUIControl.GetComponent<GUIController>();
		guiCon.SetWeaponBuffValues(currMod - 100, altMod - 100);
	}
	
	/// <summary>
	/// The 0.01 offset along the normal lifts the decal off the surface. hit.transform is passed so
	/// the decal can attach to what was hit.
	/// </summary>
	private void SpawnBulletHole(RaycastHit hit, string type) {			
		Quaternion rot = Quaternion.LookRotation(-hit.normal);
		Vector3 offset = hit.normal * 0.01f;
		decalFactory.ApplyDecal(type, hit.point + offset, rot, hit.transform);
	}

	/// <summary>
	/// The tracer line runs from the muzzle point on the near clip plane to the hit position.
	/// </summary>
	private void SpawnTracer(Vector3 hitPos) {
		Vector3 spawnPoint = mainCam.ViewportToWorldPoint(new Vector3(currWeaponAtt.shotSpawnPoint.x, currWeaponAtt.shotSpawnPoint.y, (mainCam.nearClipPlane)));
		Transform tracer = Instantiate(currWeaponAtt.tracer, spawnPoint, Quaternion.identity) as Transform;
		LineRenderer lr = tracer.GetComponent<LineRenderer>();
		lr.SetPosition(0, spawnPoint);
		lr.SetPosition(1, hitPos);
	}

	/// <summary>
	/// Setting isDead stops all input in Update, and the weapon sprite is hidden.
	/// </summary>
	void OnDeath() {
		if(loopingShootIsPlaying) {
			StopLoopingShootSound();
		}
		isDead = true;
		weaponSprite.Hide(true);
	}
	
	private void StopLoopingShootSound() {
		loopingShootIsPlaying = false;
		loopingShotTimer = 0;
	}
	
	/// <summary>
	/// The emote is decided before the ammo is added. It plays when ammo is under a sixth of max,
	/// or when the pickup overflows and ammo is under half. Max 60 and current 8 triggers it, since
	/// 8 &lt; 10. The total is capped at maxAmmo.
	/// </summary>
	public void ChangeCurrentAmmo(int i) {
		bool play = false;
		
		if(currWeaponAtt.shotType.ToString() != "Melee") {
			if(currWeaponAtt.currAmmo < (currWeaponAtt.maxAmmo/6)) {
				play = true;
			}
		}

		if(currWeaponAtt.shotType.ToString() != "Melee" && i > (currWeaponAtt.maxAmmo - currWeaponAtt.currAmmo) &&
		   currWeaponAtt.currAmmo < (currWeaponAtt.maxAmmo/2)) {
			play = true;
		}
		
		if(play) {
			PlayPickupAmmoEmote();
		}
			 
		currWeaponAtt.currAmmo += i;
		if(currWeaponAtt.currAmmo > currWeaponAtt.maxAmmo)
			currWeaponAtt.currAmmo = currWeaponAtt.maxAmmo;
		UpdateGUI();
	}
	
	/// <summary>
	/// Unlike the current weapon, alternate ammo is added and capped first. The emote then plays if
	/// ammo is still under a fifth, or if a non-melee pickup exceeds an eighth of max.
	/// </summary>
	public void ChangeAltAmmo(int i) {
		altWeaponAtt.currAmmo += i;
		if(altWeaponAtt.currAmmo > altWeaponAtt.maxAmmo)
			altWeaponAtt.currAmmo = altWeaponAtt.maxAmmo;

		bool play = false;
		
		if(altWeaponAtt.currAmmo < (altWeaponAtt.maxAmmo/5)) {
			play = true;
		}
		
		if(altWeaponAtt.shotType.ToString() != "Melee" && i > altWeaponAtt.maxAmmo/8) {
			play = true;
		}
		
		if(play) {
			PlayPickupAmmoEmote();
		}
		
		UpdateGUI();
	}
	
	private void ChangeReticleSprite() {
		reticleCon.SetReticle(currWeaponAtt.reticleSprite);
	}
	
	/// <summary>
	/// Chooses the low-ammo line when the guns that use ammo are under a fifth. With no alternate,
	/// that is the current gun. With one melee slot, it is the other gun. Otherwise both must be
	/// low, since &amp;&amp; binds tighter than ||.
	/// </summary>
	private void PlayPickupAmmoEmote() {
		bool play = false;
		
		if(altWeaponAtt == null) {
			if(currWeaponAtt.shotType.ToString() != "Melee" && currWeaponAtt.currAmmo < currWeaponAtt.maxAmmo/5) {
				play = true;
			}
		}
		else if(currWeaponAtt.shotType.ToString() == "Melee" && altWeaponAtt.shotType.ToString() != "Melee" && altWeaponAtt.currAmmo < altWeaponAtt.maxAmmo/5 ||
				altWeaponAtt.shotType.ToString() == "Melee" && currWeaponAtt.shotType.ToString() != "Melee" && currWeaponAtt.currAmmo < currWeaponAtt.maxAmmo/5 ||
				currWeaponAtt.currAmmo < currWeaponAtt.maxAmmo/5 && altWeaponAtt.currAmmo < altWeaponAtt.maxAmmo/5) {
			play = true;
		}
		
		if(play) {
			voiceCon.PickupAmmoLowEmote();
		}
		else {
			voiceCon.PickupAmmoEmote();
		}
	}
	
	#region Cheats
	
	/// <summary>
	/// An empty name falls back to "Pistol". The prefab field gets the loaded asset, while
	/// attributes come from a new instance at the origin. The HUD ammo is not refreshed.
	/// </summary>
	public void SetCurrWeapon(string s) {
		if(s == string.Empty)
			s = "Pistol";
		
		GameObject w = (GameObject)Resources.Load("Weapons/"+s);
		GameObject curr = (GameObject)Instantiate(w, Vector3.zero, Quaternion.identity);
		currWeaponPrefab = w.transform;
		currWeaponAtt = curr.GetComponent<WeaponAttributes>();
		SwitchSpriteSheet(currWeaponAtt.animationSpriteSheet);
		weaponSprite.DoAnim(currWeaponAtt.animationName);
		ChangeReticleSprite();
	}
	
	/// <summary>
	/// An empty name leaves the alternate slot untouched.
	/// </summary>
	public void SetAltWeapon(string s) {
		if(s != string.Empty) {
			GameObject w = (GameObject)Resources.Load("Weapons/"+s);
			GameObject curr = (GameObject)Instantiate(w, Vector3.zero, Quaternion.identity);
			altWeaponPrefab = w.transform;
			altWeaponAtt = curr.GetComponent<WeaponAttributes>();
			hasAltWeapon = true;
		}
	}
	
	public void SetCurrAmmo(int i) {
		currWeaponAtt.currAmmo = i;
	}
	
	public void SetAltAmmo(int i) {
		if(altWeaponAtt != null) 
			altWeaponAtt.currAmmo = i;
	}

	private void ChangePlayerAccuracy(float f) {
		playerAccuracy += f;
	}
	
	/// <summary>
	/// A zero change skips the update and the HUD refresh. The other Change and Set methods skip
	/// only the update and still refresh.
	/// </summary>
	public void ChangeDamageModifierPistol(float f) {
		if(f != 0) {
			pistolDamageModifier += f;
			UpdateGUIWeaponBuffs();
		}
	}
	
	/// <summary>
	/// Zero cannot be set as a value, so a modifier can never be set to 0 this way.
	/// </summary>
	public void SetDamageModifierPistol(float f) {
		if(f != 0)
			pistolDamageModifier = f;
		UpdateGUIWeaponBuffs();
	}
	
	public void ChangeDamageModifierRifle(float f) {
		if(f != 0)
			rifleDamageModifier += f;
		UpdateGUIWeaponBuffs();
	}
	
	public void SetDamageModifierRifle(float f) {
		if(f != 0)
			rifleDamageModifier = f;
		UpdateGUIWeaponBuffs();
	}
	
	public void ChangeDamageModifierShotgun(float f) {
		if(f != 0)
			shotgunDamageModifier += f;
		UpdateGUIWeaponBuffs();
	}
	
	public void SetDamageModifierShotgun(float f) {
		if(f != 0)
			shotgunDamageModifier = f;
		UpdateGUIWeaponBuffs();
	}
	
	public void ChangeDamageModifierExplosive(float f) {
		if(f != 0)
			explosiveDamageModifier += f;
		UpdateGUIWeaponBuffs();
	}
	
	public void SetDamageModifierExplosive(float f) {
		if(f != 0)
			explosiveDamageModifier = f;
		UpdateGUIWeaponBuffs();
	}
	
	public void ChangeDamageModifierEnergy(float f) {
		if(f != 0)
			energyDamageModifier += f;
		UpdateGUIWeaponBuffs();
	}
	
	public void SetDamageModifierEnergy(float f) {
		if(f != 0)
			energyDamageModifier = f;
		UpdateGUIWeaponBuffs();
	}
	
	public void ChangeDamageModifierMelee(float f) {
		if(f != 0)
			meleeDamageModifier += f;
		UpdateGUIWeaponBuffs();
	}
	
	public void SetDamageModifierMelee(float f) {
		if(f != 0)
			meleeDamageModifier = f;
		UpdateGUIWeaponBuffs();
	}

	/// <summary>
	/// Returns the modifier for a damage-type name, or 0 for any name not listed.
	/// </summary>
	public int GetWeaponTypeModifier(string weaponType) {
		int modifier = 0;
		
		if(weaponType == "Handgun")
			modifier = (int)pistolDamageModifier;
		else if(weaponType == "Rifle")
			modifier = (int)rifleDamageModifier;
		else if(weaponType == "Shotgun")
			modifier = (int)shotgunDamageModifier;
		else if(weaponType == "Explosive")
			modifier = (int)explosiveDamageModifier;
		else if(weaponType == "Melee")
			modifier = (int)meleeDamageModifier;
		
		return modifier; 
	}
	
	public void MaxEverything() {
		currWeaponAtt.currAmmo = currWeaponAtt.maxAmmo;
		if(altWeaponAtt != null) {
			altWeaponAtt.currAmmo = altWeaponAtt.maxAmmo;
		}

		UpdateGUI();
	}
	#endregion
	
	public WeaponAttributes GetCurrentWeaponAttribs() {
		return currWeaponAtt;
	}
	
	public WeaponAttributes GetAltWeaponAttribs() {
		return altWeaponAtt;
	}
	
	public WeaponAttributes GetMeleeWeaponAttribs() {
		return meleeWeaponAtt;
	}

	public bool GetHasAltWeapon() {
		return hasAltWeapon;
	}
	/// <summary>
	/// Sums GetWeight of the current weapon and, when present, the alternate.
	/// </summary>
	public int GetWeaponWeight() {
		int wei = 0;
		
		wei += currWeaponAtt.GetWeight();
		
		if(hasAltWeapon) {
			wei += altWeaponAtt.GetWeight();
		}
		
		return wei;
	}
	
	public int GetCurrWeaponAmmo() {
		return currWeaponAtt.currAmmo;
	}
	
	/// <summary>
	/// Returns 0 when no alternate weapon is held.
	/// </summary>
	public int GetAltWeaponAmmo() {
		int amm = 0;
		
		if(hasAltWeapon)
			amm = altWeaponAtt.currAmmo;
		
		return amm;
	}
	
	public void SetCanMelee(bool b) {
		canMelee = b;
	}
	
	public bool GetCanMelee() {
		return canMelee;
	}

	public void SetCanCarry2Weapons(bool b) {
		canCarry2Weapons = b;
	}
	
	public bool GetCanCarry2Weapons() {
		return canCarry2Weapons;
	}

	public void SetIsPaused(bool b) {
		isPaused = b;
	}

	#region pausing
	/// <summary>
	/// Yielding the returned Coroutine makes the caller wait until PauseRoutine finishes.
	/// </summary>
	public Coroutine _sync() {
		return(StartCoroutine(PauseRoutine()));
	}

	/// <summary>
	/// Polls once per fixed update while paused, then waits for the end of the frame before letting
	/// the caller continue.
	/// </summary>
	public IEnumerator PauseRoutine() {
		while(isPaused) {
			yield return new WaitForFixedUpdate();
		}
		yield return new WaitForEndOfFrame();
	}
	#endregion

	/// <summary>
	/// Tweens run only on a change of state, so repeated calls with the same value do nothing
	/// visible. Shoot refuses to fire while sprinting.
	/// </summary>
	public void SetIsSprinting(bool b) {
		if(b && !isSprinting)
			MoveWeaponSpriteToSprint();
		else if(!b && isSprinting)
			ReturnWeaponSpriteAfterSprint();
		
		isSprinting = b;
	}
}
