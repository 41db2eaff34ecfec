using UnityEngine;
using System.Collections.Generic;

public class FX_DecalOnImpactPoint : MonoBehaviour {
	
	public Transform decal;

	public float range = 1.0f;
	
	public bool onlyDecalDownwards = false;

	private RaycastHit impact;

	private List<RaycastHit> hits;

	// Doesn't allow multiple decals
	private bool decalSpawned = false;

	void FixedUpdate()
	{
		RaycastHit hit;
		
		//Stores impact so when this object deaths it will have a decal
		if(Physics.Raycast(transform.position, transform.forward, out hit, 2.0f))
		{
			if(onlyDecalDownwards == false)
			{
				if(hit.transform.tag == "World")
				{
					impact = hit;
				}	
			}
		}	
	}
	private void OnDeath()
	{
		// In downwards mode the stored impact is ignored, because SpawnDecal casts its own ray.
		if(impact.transform != null || onlyDecalDownwards)
		{
			SpawnDecal(impact);
		}
	}
	private void SpawnDecal(RaycastHit hit)
	{
		if(decalSpawned == false)
		{
			Quaternion rot;
			
			//If set to only instantiate decals downwards, will always use surface below it
			if(onlyDecalDownwards == true)
			{
				if(!Physics.Raycast(transform.position, new Vector3(0,-1,0), out hit)) return; //nothing below to mark
				rot = Quaternion.LookRotation(-hit.normal);
			}
			//If the decal hits an object weirdly, will just instantiate as foward
			else if(hit.normal == Vector3.zero)
			{
				Vector3 fwd = new Vector3(0, 0, 1);
				rot = Quaternion.LookRotation(fwd);
			}
			//If a good decal, will rotate so that it looks natural on the world 
			else
			{
				rot = Quaternion.LookRotation(-hit.normal);
			}
			
			//Add a small offset so that the decal doesn't appear to bounce 
			Vector3 offset = (hit.normal * 0.1f);
			Instantiate(decal, hit.point + offset, rot);
			
			decalSpawned = true;
		}
	}
}
