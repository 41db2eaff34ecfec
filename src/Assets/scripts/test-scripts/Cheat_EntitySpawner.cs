/*
 * Spawns entities[i] two units above this object and marks it initialized through its
 * PausableObject.
 */
using UnityEngine;

public class Cheat_EntitySpawner : MonoBehaviour {
	
	public Transform[] entities;
	
	void Start() {}
	
	void Update() {}
	
	public void SpawnEntity(int i) {
		//Instantiate
		Transform entity = Instantiate (entities[i], new Vector3(this.transform.position.x, this.transform.position.y + 2f, this.transform.position.z), Quaternion.identity) as Transform;
		PausableObject po = entity.GetComponent<PausableObject>();
		po.SetInitialize();
	}
}
