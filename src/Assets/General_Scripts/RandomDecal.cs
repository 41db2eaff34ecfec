/*
 * Plays a random animation index from 0 to numberOfAnims minus one on its PackedSprite, at Start
 * and whenever Apply is called.
 */
using UnityEngine;

public class RandomDecal : MonoBehaviour {

	public int numberOfAnims = 6;

	public RandomDecal() {

	}
	// Use this for initialization
	void Start () {
		PlayRandomAnim();
	}
	
	// called externally
	void Apply() {
		PlayRandomAnim();
	}

	private void PlayRandomAnim(){
		if(numberOfAnims > 0){
		PackedSprite decal = gameObject.GetComponent<PackedSprite>();
		int randomAnim = Random.Range(0, numberOfAnims);
		decal.DoAnim(randomAnim);
		}
	}
}
