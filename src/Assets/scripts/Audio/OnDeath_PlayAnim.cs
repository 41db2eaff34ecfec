using UnityEngine;
using System.Collections;

public class OnDeath_PlayAnim : MonoBehaviour {

	public string			deathAnim = string.Empty;

	public OnDeath_PlayAnim() {

	}
	void OnDeath(){
		// An empty name means no death animation is played.
		if(deathAnim != string.Empty){
			StartCoroutine(PlayDeathAnim());
		}
	}
//wait before setting anim, so that all doAnims get called first and not set over
	private IEnumerator PlayDeathAnim(){
		yield return new WaitForSeconds(0.11f);
		// Every PackedSprite in the hierarchy, this object included, gets the same animation.
		PackedSprite[] sprites = GetComponentsInChildren<PackedSprite>();
		foreach(PackedSprite sprite in sprites){
			sprite.DoAnim(deathAnim);
		}
	}
}
