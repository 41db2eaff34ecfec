/*
 * Drives an enemy's PackedSprite animations from messages such as OnShoot, OnHit and OnDeath,
 * applying each animation to every sprite among its children. Attack, flash and hit animations set
 * animTimer to the current animation's length and stop AI_Movement for that time. FixedUpdate
 * counts the timer down and returns to the walk animation once it runs out and the controller is
 * moving. OnDeath picks a random numbered death animation based on the impact type recorded by
 * SetImpactType.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class AI_SpriteController : MonoBehaviour
{
	private PackedSprite sprite;
	private PackedSprite[] sprites;
	private AI_Movement movement;
	private string impactType;
	private CharacterController controller;
	private float animTimer;
	private float stunTimer;
	public int numberOfDeathAnims = 3;
	public float spriteTiltRotationSpeed = 0.2f;
	private bool isAlive = true;

	private void Start ()
	{
		sprite = transform.GetComponentInChildren<PackedSprite>();
		movement = transform.GetComponent<AI_Movement>();
		controller = GetComponent<CharacterController>();
		sprites = transform.GetComponentsInChildren<PackedSprite>();
	}
	private void FixedUpdate ()
	{
		//update timer
		if(animTimer > 0)
		{
			animTimer -= Time.deltaTime;
		}

		// Make sure not shooting anymore and play correct animations.
		if(isAlive && animTimer <= 0 && stunTimer >= 0 && movement.isWalking)
		{
			// Walk plays only above 0.2 units per second, so an enemy flagged as walking but
			// standing still keeps its current frame.
			if(controller.velocity.magnitude > 0.2)
			{
				foreach(PackedSprite p in sprites)
				{
					p.DoAnim("walk");
				}
			}
		}

		if(stunTimer > 0)
		{
			stunTimer -= Time.deltaTime;
		}
	}
	public void SetImpactType(string s)
	{
		impactType = s;
	}
	private void PlayAnim(string animName)
	{
		foreach(PackedSprite p in sprites)
		{
			p.StopAnim();
			p.DoAnim(animName);
		}
	}
	private void OnDeath()
	{
		if(isAlive)
		{
			isAlive = false;
			string anim = "death1";

			// Explosion kills use the exDeath set, while bullet and melee share the death set, so
			// the default death1 is always replaced by a random pick.
			if(impactType == "Explosive" || impactType == "Explosion")
			{
				anim = Concat("exDeath");
				PlayAnim(anim);
			}
			else if(impactType == "bullet")
			{
				anim = Concat("death");
				PlayAnim(anim);
			}
			else //melee
			{
				anim = Concat("death");
				PlayAnim(anim);
			}
		}
	}
	private string Concat(string s)
	{
		// Integer Random.Range excludes its upper bound, so this yields 1 to numberOfDeathAnims;
		// with 3, the names run from death1 to death3.
		int i = Random.Range(1, numberOfDeathAnims + 1);
		string str = i.ToString();
		s += str;

		return s;
	}
	private void OnShoot()
	{
		if(isAlive && stunTimer >= 0)
		{
			PlayAnim("shoot");
			StopWhileAnimating();
		}
	}
	private void OnMeleeAttack()
	{
		if(isAlive && stunTimer >= 0)
		{
			PlayAnim("melee");
			StopWhileAnimating();
		}
	}
	private void OnFlash()
	{
		if(isAlive)
		{
			PlayAnim("flash");
			StopWhileAnimating();
		}
	}
	public void OnHit()
	{
		if(isAlive)
		{
			PlayAnim("hit");
			StopWhileAnimating();
		}
	}
	public void OnDash()
	{
		if(isAlive && stunTimer >= 0)
		{
			PlayAnim("dash");
		}
	}
	private void StopWhileAnimating()
	{
		// The length comes from the first child sprite only, just after PlayAnim set its
		// animation, and it governs the stop for all sprites.
		UVAnimation curAnim = sprite.GetCurAnim();

		if(curAnim != null)
		{
			float animLength = curAnim.GetLength();

			animTimer = animLength;
			movement.StopWalking(animLength);
		}
	}
	/// <summary>
	/// Any dir other than right tilts left; only the Z angle is set, to 20 or -20 degrees, and X
	/// and Y are kept.
	/// </summary>
	private void Tilt(string dir)
	{
		float n;
		Vector3 rot = sprite.gameObject.transform.rotation.eulerAngles;
		
		if(dir == "right")
		{
			n = 20f;
		}
		else
		{
			n = -20f;
		}
		
		rot = new Vector3(rot.x, rot.y, n);
		
		sprite.transform.eulerAngles = rot;
	}
	/// <summary>
	/// Clears only the Z tilt that Tilt applies.
	/// </summary>
	private void LevelOff()
	{
		Vector3 rot = sprite.gameObject.transform.rotation.eulerAngles;
		
		rot = new Vector3(rot.x, rot.y, 0f);
		
		sprite.transform.eulerAngles = rot;
	}
}
