/*
 * PlayHitAnim plays hitAnim on every PackedSprite on this object and its children, unless the name
 * is empty.
 */
using UnityEngine;

public class OnHit_PlayAnim : MonoBehaviour {

	public string			hitAnim = string.Empty;

	public OnHit_PlayAnim() {

	}
	public void PlayHitAnim(){
		if(hitAnim != string.Empty){
			PackedSprite[] sprites = GetComponentsInChildren<PackedSprite>();
			foreach(PackedSprite sprite in sprites){
				sprite.DoAnim(hitAnim);
			}
		}
	}
}
