/*
 * Spawns splatter copies on surfaces behind a hit by casting `count` jittered rays onward from the
 * impact point along the shot direction.
 */
using UnityEngine;

public class AI_SplatterOnHit : MonoBehaviour {
	
	public Transform splatter;
	
	public int count=5;
	public float range = 3;
	public float minRange = 2.0F;

	public float spreadFactor = .3F;
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void SetImpactPoint (Vector3 point){

	}
	
	void HitOrigin (Vector3 origin){
	}
	

	
	// Splatter on what lies behind the hit, away from where it came from, within range
	public void OnHit (Vector3 origin, Vector3 impactPoint){
		// The shot direction runs from origin through the impact point, so the rays continue past
		// the thing that was hit.
		Vector3 direction = (impactPoint - origin).normalized;
		for (int i = 0; i < count; i++) {
			Vector3 spread = direction + Random.insideUnitSphere * spreadFactor;
			RaycastHit nearest = new RaycastHit();
			foreach (RaycastHit hit in Physics.RaycastAll(impactPoint, spread, range)) {
				// RaycastAll returns hits in no set order, so the closest is picked by hand; hits
				// on this object's own hierarchy are skipped.
				if (!hit.transform.IsChildOf(transform) && (nearest.transform == null || hit.distance < nearest.distance)) {
					nearest = hit;
				}
			}
			if (nearest.transform != null) {
				SpawnSplatter(nearest);
			}
		}
	}

	void SpawnSplatter(RaycastHit hit){
		Quaternion rotation = Quaternion.LookRotation(-hit.normal);
		// The copy is raised 0.01 units along the normal so it sits just off the surface, and it
		// is rotated to face into it.
		Vector3 offset = hit.normal * .01F;
		Instantiate(splatter,hit.point+offset,rotation);
	}

}
