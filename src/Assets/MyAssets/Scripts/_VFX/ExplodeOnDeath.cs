using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ExplodeOnDeath : MonoBehaviour 
{
	//Timing vars
	public float AOERange = 5.0f;
	public float damage = 5.0f;
	public float deathDelay = .1f;

	//Reduces the damage dealt to the player
	public bool reduceDamageToPlayer = true;
	public float reduceDamageRatio = 0.5f;

	//Prefabs
	public Transform explosion;
	
	//AUDIO
	public string soundDeath;

	//Information from SendMessage Hit
	private Vector3 impactPoint = Vector3.zero;
	
	//Death check
	private bool isDead;
	
	void Update () {
		
	}

	public IEnumerator OnDeath() {
	
		// isDead is set before the delay, so a second OnDeath during the wait does nothing;
		// HasExploded sets it too, which skips the explosion entirely.
		if(isDead == false)
		{
			isDead = true;
			yield return new WaitForSeconds (deathDelay);
	
			Vector3 p;
			// A zero impactPoint is treated as unset and falls back to this object's position, so
			// an impact exactly at the world origin falls back as well.
			if(impactPoint == Vector3.zero)
			{
				p = transform.position;
			}
			else
			{
				p = impactPoint;
			}
			
			Instantiate(explosion, p, Quaternion.identity);

			//Check AOE for if we are going to send damage to whatever we hit, as well as hit things like explodable barrels
			Collider[] hitColliders = Physics.OverlapSphere(transform.position, AOERange);
			for (int i = 0; i < hitColliders.Length; i++) {
				
				if(hitColliders[i].transform.GetComponent<Hit_Manager>() && hitColliders[i].transform != transform)
				{
					// Targets nearer than 0.5 units are hit even when the ray is blocked.
					if(CheckLineOfSight(hitColliders[i]) || Vector3.Distance(transform.position, hitColliders[i].transform.position) < 0.5f)
					{
						Vector3 point = hitColliders[i].transform.position;
						Vector3 origin = transform.position;
						
						//ENEMY
						//Reduce enemy damage to player
						float newDamage = damage;
						if(hitColliders[i].transform.tag == "Player" && reduceDamageToPlayer)
						{
							// With damage 5 and ratio 0.5, the player takes 2.5.
							newDamage = damage * reduceDamageRatio;
						}
						
						Hit_Manager hitManager = hitColliders[i].transform.GetComponent<Hit_Manager>();
						hitManager.SendHit(newDamage, "Explosion", point, origin, 1.5f);
					}
				}
			}

			AI_AudioController ac = gameObject.GetComponent<AI_AudioController>();
			if(soundDeath != string.Empty)
			{
				ac.PlayOneShot(soundDeath);
			}
		}
	}
	
	private void SetImpactPoint (Vector3 p) {
		
		impactPoint = p;
		
	}
	public void HasExploded()
	{
		isDead = true;
	}
	
	//ENEMY
	//Used in explosion check to simulate of ray casts knockback through obstacles
	private bool CheckLineOfSight(Collider col) {
		
		RaycastHit hit;
		Vector3 heading = col.transform.position - transform.position;
		Vector3 direction = heading.normalized;

		Physics.Raycast(transform.position, direction, out hit);
		if(hit.transform) { 
			
			//see if collider hit is target
			if(hit.collider == col)
			{
				return true;
			}
			else
			{
				return false;
			}		
		}
		else
		{
			return false;	
		}	
	}
	
}
