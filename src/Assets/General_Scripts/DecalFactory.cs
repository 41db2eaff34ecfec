/*
 * Keeps four pools of decals (blood, oil, bullet, shotgun). Each decal is created ahead of time,
 * parked at the origin under a "DecalContainer" object, and handed out by type through ApplyDecal.
 * Start creates each pool's starting inventory. Update then tops each pool up by one decal per
 * frame while the spare count is too low. ApplyDecal takes the pool's next unused decal, positions
 * it and parents it to the hit target. This class never lowers the active counts, so each call
 * takes a decal that has not been handed out before.
 */
using UnityEngine;
using System.Collections.Generic;

public class DecalFactory : MonoBehaviour {

//params
	public int		minInventoryBlood		= 300;
	public int		startingInventoryBlood	= 50;
	public int		minInventoryOil			= 300;
	public int		startingInventoryOil	= 50;
	public int		minInventoryBullet		= 30;
	public int		startingInventoryBullet	= 10;
	public int		minInventoryShotgun		= 30;
	public int		startingInventoryShotgun= 10;

	public Transform splatterPrefabBlood;
	private int				totalCountBlood;
	private int				activeCountBlood;
	private List<Transform>	decalsBlood;
	public Transform splatterPrefabOil;
	private int				totalCountOil;
	private int				activeCountOil;
	private List<Transform>	decalsOil;
	public Transform decalPrefabBullet;
	private int				totalCountBullet;
	private int				activeCountBullet;
	private List<Transform>	decalsBullet;
	public Transform decalPrefabShotgun;
	private int				totalCountShotgun;
	private int				activeCountShotgun;
	private List<Transform>	decalsShotgun;
	private GameObject decalContainer;

	public DecalFactory() {

	}
	// Use this for initialization
	void Start () {
		decalContainer = new GameObject();
		decalContainer.name = "DecalContainer";
		decalsBlood = new List<Transform>();
		decalsOil = new List<Transform>();
		decalsBullet = new List<Transform>();
		decalsShotgun = new List<Transform>();
		for(int i = 0; i < startingInventoryBlood; i++){
			MakeDecalBlood();
		}
		for(int i = 0; i < startingInventoryOil; i++){
			MakeDecalOil();
		}
		for(int i = 0; i < startingInventoryBullet; i++){
			MakeDecalBullet();
		}
		for(int i = 0; i < startingInventoryShotgun; i++){
			MakeDecalShotgun();
		}
	}

	// Update is called once per frame
	void Update () {
		// Adds at most one decal per pool per frame. With the defaults, Start makes 50 blood
		// decals and none are active, so one is added each frame until the total reaches 301 (301
		// > 0 + 300). After that, each blood ApplyDecal leads to one more.
		if(totalCountBlood <= activeCountBlood + minInventoryBlood){
			MakeDecalBlood();
		}
		if(totalCountOil <= activeCountOil + minInventoryOil){
			MakeDecalOil();
		}
		if(totalCountBullet <= activeCountBullet + minInventoryBullet){
			MakeDecalBullet();
		}
		if(totalCountShotgun <= activeCountShotgun + minInventoryShotgun){
			MakeDecalShotgun();
		}
	}

	private void MakeDecalBlood(){
		// The prefab field must be assigned, since the clone is used as a Transform right away;
		// each Make method follows this pattern.
		Transform ob = Instantiate(splatterPrefabBlood, Vector3.zero, Quaternion.identity) as Transform;
		ob.parent = decalContainer.transform;
		decalsBlood.Add(ob);
		totalCountBlood++;
	}
	private void MakeDecalOil(){
		Transform ob = Instantiate(splatterPrefabOil, Vector3.zero, Quaternion.identity) as Transform;
		ob.parent = decalContainer.transform;
		decalsOil.Add(ob);
		totalCountOil++;
	}
	
	private void MakeDecalBullet(){
		Transform ob = Instantiate(decalPrefabBullet, Vector3.zero, Quaternion.identity) as Transform;
		ob.parent = decalContainer.transform;
		decalsBullet.Add(ob);
		totalCountBullet++;
	}

	private void MakeDecalShotgun(){
		Transform ob = Instantiate(decalPrefabShotgun, Vector3.zero, Quaternion.identity) as Transform;
		ob.parent = decalContainer.transform;
		decalsShotgun.Add(ob);
		totalCountShotgun++;
	}

	//---------------------public functions-----------
	public void ApplyDecal(string type, Vector3 pos, Quaternion rot, Transform target){

		Transform ob;
		if(type == "Blood"){
			activeCountBlood++;
			// The pool index is the active count minus one, so the first blood decal uses index 0
			// and the second index 1. The pool must already hold at least activeCount entries.
			ob = decalsBlood[activeCountBlood - 1];
		} else if(type == "Oil"){
			activeCountOil++;
			ob = decalsOil[activeCountOil - 1];
		} else if(type == "Bullet"){
			activeCountBullet++;
			ob = decalsBullet[activeCountBullet - 1];
		} else if(type == "Shotgun"){
			activeCountShotgun++;
			ob = decalsShotgun[activeCountShotgun - 1];
		} else {
			// After the warning, unknown type names fall back to the blood pool.
			Debug.LogWarning("Decal is incorrectly named " + type);
			activeCountBlood++;
			ob = decalsBlood[activeCountBlood - 1];
		}
			ob.transform.position = pos;
			ob.transform.rotation = rot;
			// Parenting to the target makes the decal move with the hit object and takes it out of
			// the DecalContainer.
			ob.parent = target;
	}
}
