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
	

	
	void SpawnSplatter(RaycastHit hit){
		Quaternion rotation = Quaternion.LookRotation(-hit.normal);
		Vector3 offset = hit.normal * .01F;
		Instantiate(splatter,hit.point+offset,rotation);
	}

}
