/*
 * Runs a first-person weapon system with two carried slots, weaponA and weaponB, one of which is
 * equipped as currentWeapon. Update reads input each frame and either calls Shoot or starts a
 * switch. Shoot casts rays from the camera, sends damage to objects tagged "Enemy", spends
 * per-type ammo and pushes counters to the GUIControl object. Two coroutines hold the shared
 * flags: Cooldown clears canShoot between shots, and SwitchWeapon sets switchingWeapon while the
 * weapon sprite slides off screen and back. The one-argument methods at the bottom set or adjust
 * ammo, slots, accuracy and damage modifiers.
 */
using System.Collections;
using UnityEngine;

public class WeaponController : MonoBehaviour {
	public enum WeaponType { Pistol, Shotgun, RocketLauncher, Automatic };
	public bool weaponCheat;
	public Transform tracer;
	/// <summary>
	/// Added to each weapon's spread factor in Shoot. A negative value tightens every weapon, and
	/// the sum is clamped at zero.
	/// </summary>
	public float playerAccuracy;
	public Transform bulletImpactFX;
	public Transform shotgunImpactFX;
	public Transform pistolShootEffect;
	public Transform rocket;
	GameObject GUIWeapons;
	/// <summary>
	/// The sprite's rest position, taken once in Awake, so SwitchWeapon can tween it back after it
	/// has been moved down.
	/// </summary>
	Vector3 GUIWeaponsPos;
	/// <summary>
	/// True during SwitchWeapon's delay. While set, SwapCurrentWeapon and any further SwitchWeapon
	/// call do nothing.
	/// </summary>
	bool switchingWeapon;
	PackedSprite weaponSprite;
	Camera mainCam;
	bool isDead;
	/// <summary>
	/// Counts automatic shots fired since Fire1 was last released. Shoot uses it to widen the
	/// spread as a burst goes on.
	/// </summary>
	int automaticBurstCount;
	/// <summary>
	/// For tracers, x and y are viewport coordinates. For rockets, z is a distance along the aim
	/// ray and x, y are world-axis offsets.
	/// </summary>
	public Vector3 shotSpawnPoint = new Vector3(0f, 0f, 0f);
	public float pistolDamage = 2;
	public int curPistolAmmo = 10;
	public int maxPistolAmmo = 10;
	public float pistolSpreadFactor = 0.05f;
	public float pistolCoolDown = 0.1f;
	public float pistolHitKnockback = 0.4f;
	public float pistolAmmoPickupFactor = 0.5f;
	public float pistolDamageModifier = 1;
	public float autoDamage = 1;
	public int curAutoAmmo = 100;
	public int maxAutoAmmo = 100;
	public float autoSpreadFactor = 0.12f;
	public float autoCooldown = 0.1f;
	public float autoAmmoPickupFactor = 1;
	public float autoDamageModifier = 1;
	public float shotgunDamage = 1;
	/// <summary>
	/// Shotgun pellets do full damage up to minShotgunRange, lose damage linearly beyond it, and do
	/// nothing at maxShotgunRange or farther.
	/// </summary>
	public float maxShotgunRange = 20.0f;
	public float minShotgunRange = 8.0f;
	public int curShotgunAmmo = 15;
	public int maxShotgunAmmo = 15;
	public float shotgunCooldown = 0.2f;
	public float shotgunSpreadFactor = 0.2f;
	public int shotgunPelletCount = 6;
	public float shotgunAmmoPickupFactor = 0.3f;
	public float shotgunDamageModifier = 1;
	public float rocketDamage = 5;
	public int curRocketAmmo = 4;
	public int maxRocketAmmo = 4;
	public float rocketCoolDown = 0.2f;
	public float rocketSpreadFactor = 0.05f;
	public float rocketAOE = 2;
	public float rocketAmmoPickupFactor = 0.1f;
	public float rocketDamageModifier = 1;
	/// <summary>
	/// The currentWeapon and altWeapon values set in the Inspector seed weaponA and weaponB in
	/// SetUpInitialWeapon.
	/// </summary>
	public WeaponType currentWeapon, altWeapon, weaponA, weaponB;
	public bool isPaused;
	GameObject GUIControl;
	DecalFactory decalFactory;

	/// <summary>
	/// Finds the GUI objects before SetUpInitialWeapon, because that method calls UpdateGUI, which
	/// sends to GUIControl.
	/// </summary>
	void Awake() {
		mainCam = GetComponentInChildren<Camera>();
		GUIWeapons = GameObject.Find("Weapons");
		GUIWeaponsPos = GUIWeapons.transform.position;
		weaponSprite = GUIWeapons.GetComponent<PackedSprite>();
		if(gameObject.tag == "Player") {
			GUIControl = GameObject.Find("GUIControl");
			if(GUIControl == null) {
				Debug.LogError("GUIControl cannot be found");
			}
		}
		SetUpInitialWeapon();
		GameObject t = GameObject.Find("GameControl");
		if(t != null) {
			decalFactory = t.GetComponent<DecalFactory>();
		} else {
			Debug.LogWarning("There is no GameControl object in this scene");
		}
	}

	/// <summary>
	/// Cleared by Cooldown for the fired weapon's cooldown time. Shoot returns without effect while
	/// it is false.
	/// </summary>
	bool canShoot = true;

	void Update() {
		if(!isDead && !isPaused) {
			// Other weapons fire once per press. The automatic fires on every frame the button is
			// held, and Cooldown limits its rate.
			if(Input.GetButtonDown("Fire1") && currentWeapon != WeaponType.Automatic) {
				Shoot();
			}
			if(Input.GetButton("Fire1") && currentWeapon == WeaponType.Automatic) {
				Shoot();
			}
			// Releasing the trigger ends the burst, so the next automatic burst starts accurate
			// again.
			if(Input.GetButtonUp("Fire1") && automaticBurstCount > 0) {
				automaticBurstCount = 0;
			}
			// Any nonzero scroll in either direction toggles between the two slots.
			if(Input.GetAxis("Mouse ScrollWheel") < 0f || Input.GetAxis("Mouse ScrollWheel") > 0f) {
				SwapCurrentWeapon();
			}
			// With the cheat on, keys 1 to 4 put any weapon into the equipped slot. Without it, 1
			// selects slot A and 2 selects slot B, each only when the other slot is equipped.
			if(weaponCheat) {
				if(Input.GetKeyDown("1")) {
					StartCoroutine(SwitchWeapon(WeaponType.Pistol));
				}
				if(Input.GetKeyDown("2")) {
					StartCoroutine(SwitchWeapon(WeaponType.RocketLauncher));
				}
				if(Input.GetKeyDown("3")) {
					StartCoroutine(SwitchWeapon(WeaponType.Automatic));
				}
				if(Input.GetKeyDown("4")) {
					StartCoroutine(SwitchWeapon(WeaponType.Shotgun));
				}
			} else {
				if(Input.GetKeyDown("1") && currentWeapon == weaponB) {
					SwapCurrentWeapon();
				}
				if(Input.GetKeyDown("2") && currentWeapon == weaponA) {
					SwapCurrentWeapon();
				}
			}
			if(Input.GetButtonDown("SwitchWeapons")) {
				SwapCurrentWeapon();
			}
		}
	}

	/// <summary>
	/// Sets currentWeapon to the other slot at once, then starts SwitchWeapon. That coroutine finds
	/// the slot matching the new currentWeapon and writes the same type back, so the slots
	/// themselves stay unchanged.
	/// </summary>
	void SwapCurrentWeapon() {
		if(!switchingWeapon) {
			if(currentWeapon == weaponA) {
				currentWeapon = weaponB;
				altWeapon = weaponA;
			} else {
				currentWeapon = weaponA;
				altWeapon = weaponB;
			}
			StartCoroutine(SwitchWeapon(currentWeapon));
		}
	}

	/// <summary>
	/// Copies the Inspector choices into the slots and draws the initial counters.
	/// </summary>
	void SetUpInitialWeapon() {
		weaponA = currentWeapon;
		weaponB = altWeapon;
		UpdateGUI();
	}

	/// <summary>
	/// Fires the equipped weapon if canShoot is set. Spread comes from adding a uniform random
	/// value in [-accuracy, accuracy] to each axis of the camera's forward vector. For example,
	/// with pistol accuracy 0.05, each axis shifts by at most 0.05 before the raycast.
	/// </summary>
	void Shoot() {
		if(canShoot) {
			Vector3 fwd = mainCam.transform.forward;
			float accuracy = 0.0f;
			switch(currentWeapon) {
				case WeaponType.Pistol:
					accuracy = playerAccuracy + pistolSpreadFactor;
					if(accuracy < 0.0f) {
						accuracy = 0.0f;
					}
					fwd.x += Random.Range(-accuracy, accuracy);
					fwd.y += Random.Range(-accuracy, accuracy);
					fwd.z += Random.Range(-accuracy, accuracy);
					// Ammo is spent before the raycast. The shot that reaches zero sends NoAmmo at
					// once. A trigger pull at zero sends NoAmmo again and starts no cooldown.
					if(curPistolAmmo > 0) {
						curPistolAmmo -= 1;
						if(curPistolAmmo == 0) {
							GUIControl.SendMessage("NoAmmo");
						}
						weaponSprite.PlayAnim("pistol_shoot");
						RaycastHit hit;
						if(Physics.Raycast(mainCam.transform.position, fwd, out hit)) {
							// SetImpactPoint and Hit are sent requiring a receiver, so Unity logs
							// an error if the enemy has none. SetImpactType and HitOrigin are
							// optional.
							if(hit.transform.tag == "Enemy") {
								hit.transform.SendMessage("SetImpactPoint", hit.point);
								hit.transform.SendMessage("SetImpactType", "bullet", SendMessageOptions.DontRequireReceiver);
								hit.transform.SendMessage("Hit", pistolDamage * pistolDamageModifier);
								hit.transform.SendMessage("HitOrigin", transform.position, SendMessageOptions.DontRequireReceiver);
							} else {
								Instantiate(bulletImpactFX, hit.point, Quaternion.identity);
								SpawnBulletHole(hit, "Bullet");
							}
							// Random.Range with ints excludes the upper bound, so this gives 0 to
							// 9, and a tracer appears on 70% of hits. The automatic uses 6 for
							// 60%.
							int rand = Random.Range(0, 10);
							if(rand < 7) {
								SpawnTracer(hit.point);
							}
						}
						GetComponent<CameraEffects>().Kickback(0f, 1f, 0.2f);
						StartCoroutine(Cooldown(pistolCoolDown));
					} else {
						GUIControl.SendMessage("NoAmmo");
					}
					break;
				case WeaponType.Shotgun:
					if(curShotgunAmmo > 0) {
						curShotgunAmmo -= 1;
						if(curShotgunAmmo == 0) {
							GUIControl.SendMessage("NoAmmo");
						}
						weaponSprite.PlayAnim("shotgun_shoot");
						RaycastHit hit;
						// Pellet 0 flies straight down the crosshair, and only pellets 1 onward
						// are scattered. Per-shot messages and the impact effect are sent for
						// pellet 0 only, while every pellet applies Hit and leaves a bullet hole.
						Vector3 tempFwd = fwd;
						for(int i = 0; i < shotgunPelletCount; i++) {
							accuracy = playerAccuracy + shotgunSpreadFactor;
							Debug.Log("Forward = " + fwd);
							if(accuracy < 0.0f) {
								accuracy = 0.0f;
							}
							tempFwd = fwd;
							if(i != 0) {
								tempFwd.x = fwd.x + Random.Range(-accuracy, accuracy);
								tempFwd.y = fwd.y + Random.Range(-accuracy, accuracy);
								tempFwd.z = fwd.z + Random.Range(-accuracy, accuracy);
							}
							Debug.Log("TempFwd = " + tempFwd + " fwd = " + fwd);
							if(Physics.Raycast(mainCam.transform.position, tempFwd, out hit)) {
								if(hit.transform.tag == "Enemy" && hit.distance < maxShotgunRange) {
									float damage = shotgunDamage * shotgunDamageModifier;
									if(hit.distance > minShotgunRange) {
										// Falloff example with min 8 and max 20: a hit at distance
										// 14 gives 1 - (14 - 8) / 12 = 0.5, so the pellet deals
										// half of shotgunDamage.
										damage = shotgunDamage * (1 - (hit.distance - minShotgunRange) / (maxShotgunRange - minShotgunRange));
									}
									hit.transform.SendMessage("Hit", damage);
									if(i == 0) {
										hit.transform.SendMessage("SetImpactPoint", hit.point);
										hit.transform.SendMessage("SetImpactType", "bullet", SendMessageOptions.DontRequireReceiver);
										hit.transform.SendMessage("HitOrigin", transform.position, SendMessageOptions.DontRequireReceiver);
									}
								}
								if(hit.transform.tag != "Enemy" && hit.distance < maxShotgunRange) {
									if(i == 0) {
										Instantiate(bulletImpactFX, hit.point, Quaternion.identity);
									}
									SpawnBulletHole(hit, "Shotgun");
								}
							}
						}
						GetComponent<CameraEffects>().Kickback(0f, 1f, 0.2f);
						StartCoroutine(Cooldown(shotgunCooldown));
					} else {
						GUIControl.SendMessage("NoAmmo");
					}
					break;
				case WeaponType.Automatic:
					if(curAutoAmmo > 0) {
						float burstLimit = 8;
						// Equals automaticBurstCount / 8 in float arithmetic. Count 0 gives 0, so
						// the first round of a burst goes dead centre. Count 4 gives 0.5. At 9 or
						// more the formula would exceed 1, for example 9/8 = 1.125, so it is held
						// at 1.
						float burstReductionFactor = 1 - ((burstLimit - automaticBurstCount) / burstLimit);
						if(automaticBurstCount > burstLimit) {
							burstReductionFactor = 1;
						}
						automaticBurstCount += 1;
						accuracy = (playerAccuracy + autoSpreadFactor) * burstReductionFactor;
						if(accuracy < 0.0f) {
							accuracy = 0.0f;
						}
						fwd.x += Random.Range(-accuracy, accuracy);
						fwd.y += Random.Range(-accuracy, accuracy);
						fwd.z += Random.Range(-accuracy, accuracy);
						curAutoAmmo -= 1;
						if(curAutoAmmo == 0) {
							GUIControl.SendMessage("NoAmmo");
						}
						weaponSprite.PlayAnim("automatic_shoot");
						RaycastHit hit;
						if(Physics.Raycast(mainCam.transform.position, fwd, out hit)) {
							if(hit.transform.tag == "Enemy") {
								hit.transform.SendMessage("SetImpactPoint", hit.point);
								hit.transform.SendMessage("SetImpactType", "bullet", SendMessageOptions.DontRequireReceiver);
								hit.transform.SendMessage("Hit", autoDamage * autoDamageModifier);
								hit.transform.SendMessage("HitOrigin", transform.position, SendMessageOptions.DontRequireReceiver);
							} else {
								Instantiate(bulletImpactFX, hit.point, Quaternion.identity);
								SpawnBulletHole(hit, "Bullet");
							}
							int rand = Random.Range(0, 10);
							if(rand < 6) {
								SpawnTracer(hit.point);
							}
						}
						GetComponent<CameraEffects>().Kickback(0f, 1f, 0.2f);
						StartCoroutine(Cooldown(autoCooldown));
					} else {
						GUIControl.SendMessage("NoAmmo");
					}
					break;
				case WeaponType.RocketLauncher:
					if(curRocketAmmo > 0) {
						accuracy = playerAccuracy + rocketSpreadFactor;
						if(accuracy < 0.0f) {
							accuracy = 0.0f;
						}
						fwd.x += Random.Range(-accuracy, accuracy);
						fwd.y += Random.Range(-accuracy, accuracy);
						fwd.z += Random.Range(-accuracy, accuracy);
						weaponSprite.PlayAnim("rocketLauncher_shoot");
						curRocketAmmo -= 1;
						if(curRocketAmmo == 0) {
							GUIControl.SendMessage("NoAmmo");
						}
						// The rocket spawns shotSpawnPoint.z units along the camera's facing from
						// the player's position, then is shifted by x and y on world axes. If the
						// aim ray hits nothing, no rocket is created, though ammo and cooldown are
						// still spent.
						Ray aRay = new Ray(transform.position, mainCam.transform.rotation * Vector3.forward);
						Vector3 sPoint = aRay.GetPoint(shotSpawnPoint.z);
						sPoint = new Vector3(sPoint.x + shotSpawnPoint.x, sPoint.y + shotSpawnPoint.y, sPoint.z);
						RaycastHit hit;
						if(Physics.Raycast(mainCam.transform.position, fwd, out hit)) {
							Transform rock = Instantiate(rocket, sPoint, mainCam.transform.rotation) as Transform;
							rock.SendMessage("SetDamage", rocketDamage * rocketDamageModifier);
							rock.transform.LookAt(hit.point);
						}
						GetComponent<CameraEffects>().Kickback(0f, 1f, 0.2f);
						StartCoroutine(Cooldown(rocketCoolDown));
					} else {
						GUIControl.SendMessage("NoAmmo");
					}
					break;
			}
			// Runs after every trigger pull that passed the canShoot check, including empty ones,
			// so the counter always reflects the latest ammo.
			UpdateGUI();
		}
	}

	/// <summary>
	/// Shoot starts one of these per shot. WaitForSeconds uses scaled time, so the delay stretches
	/// if timeScale is lowered.
	/// </summary>
	IEnumerator Cooldown(float t) {
		canShoot = false;
		yield return new WaitForSeconds(t);
		canShoot = true;
	}

	/// <summary>
	/// Only the upper bound is enforced: a negative change can take ammo below zero. Each of these
	/// four methods refreshes the GUI.
	/// </summary>
	void ChangeCurPistolAmmo(int i) {
		curPistolAmmo += i;
		if(curPistolAmmo > maxPistolAmmo) {
			curPistolAmmo = maxPistolAmmo;
		}
		UpdateGUI();
	}

	void ChangeCurAutoAmmo(int i) {
		curAutoAmmo += i;
		if(curAutoAmmo > maxAutoAmmo) {
			curAutoAmmo = maxAutoAmmo;
		}
		UpdateGUI();
	}

	void ChangeCurRocketAmmo(int i) {
		curRocketAmmo += i;
		if(curRocketAmmo > maxRocketAmmo) {
			curRocketAmmo = maxRocketAmmo;
		}
		UpdateGUI();
	}

	void ChangeCurShotgunAmmo(int i) {
		curShotgunAmmo += i;
		if(curShotgunAmmo > maxShotgunAmmo) {
			curShotgunAmmo = maxShotgunAmmo;
		}
		UpdateGUI();
	}

	/// <summary>
	/// Scales a raw pickup amount by the equipped weapon's factor and truncates it toward zero.
	/// With f = 4: pistol gains 2, shotgun 1 (from 1.2), automatic 4, and rockets 0 (from 0.4).
	/// </summary>
	void ChangeCurAmmo(float f) {
		switch(currentWeapon) {
			case WeaponType.Pistol:
				int ammo = (int)(f * pistolAmmoPickupFactor);
				ChangeCurPistolAmmo(ammo);
				break;
			case WeaponType.Shotgun:
				ammo = (int)(f * shotgunAmmoPickupFactor);
				ChangeCurShotgunAmmo(ammo);
				break;
			case WeaponType.Automatic:
				ammo = (int)(f * autoAmmoPickupFactor);
				ChangeCurAutoAmmo(ammo);
				break;
			case WeaponType.RocketLauncher:
				ammo = (int)(f * rocketAmmoPickupFactor);
				ChangeCurRocketAmmo(ammo);
				break;
		}
	}

	/// <summary>
	/// The same scaling as ChangeCurAmmo, applied to the alternate weapon.
	/// </summary>
	void ChangeAltAmmo(int i) {
		switch(altWeapon) {
			case WeaponType.Pistol:
				i = (int)(i * pistolAmmoPickupFactor);
				ChangeCurPistolAmmo(i);
				break;
			case WeaponType.Shotgun:
				i = (int)(i * shotgunAmmoPickupFactor);
				ChangeCurShotgunAmmo(i);
				break;
			case WeaponType.Automatic:
				i = (int)(i * autoAmmoPickupFactor);
				ChangeCurAutoAmmo(i);
				break;
			case WeaponType.RocketLauncher:
				i = (int)(i * rocketAmmoPickupFactor);
				ChangeCurRocketAmmo(i);
				break;
		}
	}

	/// <summary>
	/// Points the decal into the surface and lifts it 0.01 units along the normal so it does not
	/// sit inside the geometry. It is handed hit.transform, the object that was struck.
	/// </summary>
	void SpawnBulletHole(RaycastHit hit, string type) {
		Quaternion normalRot = Quaternion.LookRotation(-hit.normal);
		Vector3 offset = hit.normal * 0.01f;
		decalFactory.ApplyDecal(type, hit.point + offset, normalRot, hit.transform);
	}

	/// <summary>
	/// Sends the equipped weapon's counters, then the alternate's, as strings such as "7/" and "10"
	/// plus an animation name. If the object is not tagged "Player", empty strings are sent
	/// instead.
	/// </summary>
	void UpdateGUI() {
		string curAmmo = string.Empty;
		string curAmmoMax = string.Empty;
		string curAmmoAnim = string.Empty;
		switch(currentWeapon) {
			case WeaponType.Pistol:
				if(tag == "Player") {
					curAmmo = curPistolAmmo.ToString() + "/";
					curAmmoMax = maxPistolAmmo.ToString();
					curAmmoAnim = "pistol";
				}
				break;
			case WeaponType.Shotgun:
				if(tag == "Player") {
					curAmmo = curShotgunAmmo.ToString() + "/";
					curAmmoMax = maxShotgunAmmo.ToString();
					curAmmoAnim = "shotgun";
				}
				break;
			case WeaponType.RocketLauncher:
				if(tag == "Player") {
					curAmmo = curRocketAmmo.ToString() + "/";
					curAmmoMax = maxRocketAmmo.ToString();
					curAmmoAnim = "rocketLauncher";
				}
				break;
			case WeaponType.Automatic:
				if(tag == "Player") {
					curAmmo = curAutoAmmo.ToString() + "/";
					curAmmoMax = maxAutoAmmo.ToString();
					curAmmoAnim = "auto";
				}
				break;
		}
		GUIControl.SendMessage("UpdateCurAmmo", curAmmo);
		GUIControl.SendMessage("UpdateCurAmmoMax", curAmmoMax);
		GUIControl.SendMessage("UpdateCurAmmoAnim", curAmmoAnim);
		// Reuses the three strings from the first switch. For a Player, each case overwrites all
		// three.
		switch(altWeapon) {
			case WeaponType.Pistol:
				if(tag == "Player") {
					curAmmo = curPistolAmmo.ToString() + "/";
					curAmmoMax = maxPistolAmmo.ToString();
					curAmmoAnim = "pistol";
				}
				break;
			case WeaponType.Shotgun:
				if(tag == "Player") {
					curAmmo = curShotgunAmmo.ToString() + "/";
					curAmmoMax = maxShotgunAmmo.ToString();
					curAmmoAnim = "shotgun";
				}
				break;
			case WeaponType.RocketLauncher:
				if(tag == "Player") {
					curAmmo = curRocketAmmo.ToString() + "/";
					curAmmoMax = maxRocketAmmo.ToString();
					curAmmoAnim = "rocketLauncher";
				}
				break;
			case WeaponType.Automatic:
				if(tag == "Player") {
					curAmmo = curAutoAmmo.ToString() + "/";
					curAmmoMax = maxAutoAmmo.ToString();
					curAmmoAnim = "auto";
				}
				break;
		}
		GUIControl.SendMessage("UpdateAltAmmo", curAmmo);
		GUIControl.SendMessage("UpdateAltAmmoMax", curAmmoMax);
		GUIControl.SendMessage("UpdateAltAmmoAnim", curAmmoAnim);
	}

	/// <summary>
	/// Writes w into whichever slot holds currentWeapon, so cheat keys and pickups replace the
	/// equipped slot. The sprite then drops 0.7 units over 0.2 s, the new weapon and sprite
	/// animation are set, the GUI refreshes, and the sprite tweens back. A call made while another
	/// switch is running exits immediately.
	/// </summary>
	IEnumerator SwitchWeapon(WeaponType w) {
		if(!switchingWeapon) {
			if(weaponA == currentWeapon) {
				weaponA = w;
				altWeapon = weaponB;
			} else {
				weaponB = w;
				altWeapon = weaponA;
			}
			float switchTime = 0.2f;
			switchingWeapon = true;
			Vector3 guiWeaponPos = GUIWeapons.transform.position;
			Vector3 weaponOffScreen = new Vector3(guiWeaponPos.x, guiWeaponPos.y - 0.7f, guiWeaponPos.z);
			iTween.MoveTo(GUIWeapons, iTween.Hash("position", weaponOffScreen, "time", switchTime));
			yield return new WaitForSeconds(switchTime);
			switch(w) {
				case WeaponType.Pistol:
					currentWeapon = WeaponType.Pistol;
					weaponSprite.DoAnim("pistol");
					break;
				case WeaponType.Shotgun:
					currentWeapon = WeaponType.Shotgun;
					weaponSprite.DoAnim("shotgun");
					break;
				case WeaponType.RocketLauncher:
					currentWeapon = WeaponType.RocketLauncher;
					weaponSprite.DoAnim("rocketLauncher");
					break;
				case WeaponType.Automatic:
					currentWeapon = WeaponType.Automatic;
					weaponSprite.DoAnim("automatic");
					break;
			}
			UpdateGUI();
			iTween.MoveTo(GUIWeapons, iTween.Hash("position", GUIWeaponsPos, "time", switchTime));
			// Cleared as soon as the return tween starts, so another switch can begin before the
			// sprite is back in place.
			switchingWeapon = false;
		}
	}

	/// <summary>
	/// Sets ammo by slot rather than by type, with no clamping and no GUI refresh.
	/// </summary>
	void SetAmmoA(int i) {
		SetAmmo(i, weaponA);
	}

	void SetAmmoB(int i) {
		SetAmmo(i, weaponB);
	}

	void SetAmmo(int i, WeaponType w) {
		switch(w) {
			case WeaponType.Pistol:
				curPistolAmmo = i;
				break;
			case WeaponType.Shotgun:
				curShotgunAmmo = i;
				break;
			case WeaponType.RocketLauncher:
				curRocketAmmo = i;
				break;
			case WeaponType.Automatic:
				curAutoAmmo = i;
				break;
		}
	}

	void SetPlayerAccuracy(float f) {
		playerAccuracy = f;
	}

	/// <summary>
	/// Drops the equipped weapon as a pickup 0.5 units below this object, carrying its remaining
	/// ammo. It then zeroes the new type's ammo and swaps that type into the equipped slot. An
	/// unrecognised name still drops the current weapon but switches nothing. The first
	/// Resources.Load serves only as an initial value, since every enum case replaces it.
	/// </summary>
	void PickupWeapon(string s) {
		WeaponType temp = currentWeapon;
		GameObject prefab = (GameObject)Resources.Load("WeaponPickups/PickupWeaponPistol");
		int ammo = 0;
		switch(temp) {
			case WeaponType.Pistol:
				ammo = curPistolAmmo;
				prefab = (GameObject)Resources.Load("WeaponPickups/PickupWeaponPistol");
				break;
			case WeaponType.RocketLauncher:
				ammo = curRocketAmmo;
				prefab = (GameObject)Resources.Load("WeaponPickups/PickupWeaponRocketLauncher");
				break;
			case WeaponType.Automatic:
				ammo = curAutoAmmo;
				prefab = (GameObject)Resources.Load("WeaponPickups/PickupWeaponAutomatic");
				break;
			case WeaponType.Shotgun:
				ammo = curShotgunAmmo;
				prefab = (GameObject)Resources.Load("WeaponPickups/PickupWeaponShotgun");
				break;
		}
		Vector3 spawnLoc = new Vector3(transform.position.x, transform.position.y - 0.5f, transform.position.z);
		GameObject weaponPickup = (GameObject)Instantiate(prefab, spawnLoc, Quaternion.identity);
		weaponPickup.SendMessage("SetCurrentAmmo", ammo);
		switch(s) {
			case "Pistol":
				curPistolAmmo = 0;
				StartCoroutine(SwitchWeapon(WeaponType.Pistol));
				break;
			case "RocketLauncher":
				curRocketAmmo = 0;
				StartCoroutine(SwitchWeapon(WeaponType.RocketLauncher));
				break;
			case "Automatic":
				curAutoAmmo = 0;
				StartCoroutine(SwitchWeapon(WeaponType.Automatic));
				break;
			case "Shotgun":
				curShotgunAmmo = 0;
				StartCoroutine(SwitchWeapon(WeaponType.Shotgun));
				break;
		}
	}

	/// <summary>
	/// Changes the slot only; currentWeapon and the GUI are left as they are. Unknown names are
	/// ignored. SetWeaponB works the same way.
	/// </summary>
	void SetWeaponA(string s) {
		switch(s) {
			case "Pistol":
				weaponA = WeaponType.Pistol;
				break;
			case "RocketLauncher":
				weaponA = WeaponType.RocketLauncher;
				break;
			case "Automatic":
				weaponA = WeaponType.Automatic;
				break;
			case "Shotgun":
				weaponA = WeaponType.Shotgun;
				break;
		}
	}

	void SetWeaponB(string s) {
		switch(s) {
			case "Pistol":
				weaponB = WeaponType.Pistol;
				break;
			case "RocketLauncher":
				weaponB = WeaponType.RocketLauncher;
				break;
			case "Automatic":
				weaponB = WeaponType.Automatic;
				break;
			case "Shotgun":
				weaponB = WeaponType.Shotgun;
				break;
		}
	}

	/// <summary>
	/// Sets currentWeapon before SwitchWeapon runs, so that coroutine compares slots against the
	/// new type. With slot A Pistol, slot B Shotgun and s = "Automatic", slot A does not match, so
	/// slot B becomes Automatic and altWeapon becomes Pistol.
	/// </summary>
	void SetCurrentWeapon(string s) {
		switch(s) {
			case "Pistol":
				currentWeapon = WeaponType.Pistol;
				StartCoroutine(SwitchWeapon(currentWeapon));
				break;
			case "RocketLauncher":
				currentWeapon = WeaponType.RocketLauncher;
				StartCoroutine(SwitchWeapon(currentWeapon));
				break;
			case "Automatic":
				currentWeapon = WeaponType.Automatic;
				StartCoroutine(SwitchWeapon(currentWeapon));
				break;
			case "Shotgun":
				currentWeapon = WeaponType.Shotgun;
				StartCoroutine(SwitchWeapon(currentWeapon));
				break;
		}
	}

	/// <summary>
	/// Accumulates. Repeated negative changes keep tightening spread until Shoot's clamp at zero
	/// takes over.
	/// </summary>
	void ChangePlayerAccuracy(float f) {
		playerAccuracy += f;
	}

	void ChangeDamageModifierPistol(float f) {
		pistolDamageModifier += f;
	}

	void SetDamageModifierPistol(float f) {
		pistolDamageModifier = f;
	}

	void ChangeDamageModifierAuto(float f) {
		autoDamageModifier += f;
	}

	void SetDamageModifierAuto(float f) {
		autoDamageModifier = f;
	}

	void ChangeDamageModifierShotgun(float f) {
		shotgunDamageModifier += f;
	}

	void SetDamageModifierShotgun(float f) {
		shotgunDamageModifier = f;
	}

	void ChangeDamageModifierRocket(float f) {
		rocketDamageModifier += f;
	}

	void SetDamageModifierRocket(float f) {
		rocketDamageModifier = f;
	}

	void ChangeAOE(float f) {
		rocketAOE += f;
	}

	/// <summary>
	/// Starts the line at the near clip plane, at viewport point (shotSpawnPoint.x,
	/// shotSpawnPoint.y), where (0,0) is bottom-left and (1,1) is top-right. With the default zero
	/// vector it starts at the bottom-left corner.
	/// </summary>
	void SpawnTracer(Vector3 hitPos) {
		Vector3 startingPos = mainCam.ViewportToWorldPoint(new Vector3(shotSpawnPoint.x, shotSpawnPoint.y, mainCam.nearClipPlane));
		Transform newTracer = Instantiate(tracer, startingPos, Quaternion.identity) as Transform;
		LineRenderer lr = newTracer.GetComponent<LineRenderer>();
		lr.SetPosition(0, startingPos);
		lr.SetPosition(1, hitPos);
	}

	/// <summary>
	/// Blocks all weapon input in Update from now on and hides the weapon sprite.
	/// </summary>
	void OnDeath() {
		isDead = true;
		weaponSprite.Hide(true);
	}

	void OnPauseGame(bool b) {
		isPaused = b;
	}

	/// <summary>
	/// Refills the equipped and alternate weapon types to their maximum. No GUI refresh is sent
	/// here.
	/// </summary>
	void MaxEverything(float f) {
		MaxAmmo(currentWeapon);
		MaxAmmo(altWeapon);
	}

	void MaxAmmo(WeaponType w) {
		switch(w) {
			case WeaponType.Pistol:
				curPistolAmmo = maxPistolAmmo;
				break;
			case WeaponType.RocketLauncher:
				curRocketAmmo = maxRocketAmmo;
				break;
			case WeaponType.Automatic:
				curAutoAmmo = maxAutoAmmo;
				break;
			case WeaponType.Shotgun:
				curShotgunAmmo = maxShotgunAmmo;
				break;
		}
	}
}
