/*
 * Delivers one hit to an object. SendHit reduces damage by whichever armor component is present,
 * raises it to at least 1, shows a damage number, and passes the damage type and amount to Health.
 * It then notifies, in a fixed order, each optional component found on the same object. The order
 * is: camera effects, movement with knockback, shooting, splatter, look, sprite hit reaction,
 * switch, player death origin and hit animation. The damage-text controller is looked up on
 * GameControl in Start.
 */
using UnityEngine;

public class Hit_Manager : MonoBehaviour {

#region Class Variables 
	private DamageTextController damageTextCon;
#endregion

void Start () {
	Initialize();
}

void Update () {

}

//--Initialize----
	private void Initialize(){
		GameObject GameControl = GameObject.Find("GameControl");
		damageTextCon = GameControl.GetComponent<DamageTextController>();
	}


	public void SendHit (float damage, string damageType, Vector3 impactPoint, Vector3 originPoint, float knockBack){

		//sprite related stuff
		if(GetComponent<AI_SpriteController>()){
			AI_SpriteController spriteCon = GetComponent<AI_SpriteController>();
			// The impact type is set before the damage is applied; the sprite's OnHit reaction
			// comes later in this method.
			spriteCon.SetImpactType(damageType);
		}
		//armor 
		if(GetComponent<AI_Armor_Manager>()){
			AI_Armor_Manager armor = GetComponent<AI_Armor_Manager>();
			float protection = armor.GetProtection(damageType);
			// AI_Armor_Manager protection is a fraction: 0.25 turns damage 20 into 15 and scales
			// knockback the same way.
			damage = damage - (damage * protection);
			knockBack = knockBack - (knockBack * protection);
		} else if(GetComponent<ArmorManager>()){
			ArmorManager armorCon = GetComponent<ArmorManager>();
			// ArmorManager protection is a percentage and leaves knockback alone: 25 becomes 0.25,
			// which turns damage 20 into 15.
			float armorValue = armorCon.GetProtection(damageType) * 0.01f;
			damage = damage - ((damage*armorValue));
		}
		// Every hit deals at least 1; for example, 0.4 after armor becomes 1.
		if(damage < 1){
			damage = 1;
		}
		Health health = GetComponent<Health>();
		if(health != null){
			// This check runs before Hit, so the number shows only while the target still has at
			// least 1 whole hit point.
			if(health.GetCurrentHealth() > 0){
				damageTextCon.SpawnDamageText(transform, Mathf.RoundToInt(damage), impactPoint);
			}
			// The type must be set before Hit so that Health chooses the hit sound for this damage
			// type.
			health.SetDamageType(damageType);
			health.Hit(damage);
		} else {
			Debug.Log("Object "+ name +" does not have a health component attached");
		}
		if(GetComponent<CameraEffects>()){
			CameraEffects camEffects = GetComponent<CameraEffects>();
			camEffects.OnHit(damage);
		}
		if(GetComponent<AI_Movement>()){
			AI_Movement movementCon = GetComponent<AI_Movement>();
			movementCon.OnHit(originPoint, impactPoint, knockBack);
		}
		if(GetComponent<AI_Shoot>()){
			AI_Shoot shootCon = GetComponent<AI_Shoot>();
			shootCon.OnHit();
		}
		if(GetComponent<AI_SplatterOnHitController>()){
			AI_SplatterOnHitController splatterCon= GetComponent<AI_SplatterOnHitController>();
			splatterCon.OnHit(originPoint, impactPoint);
		}
		if(GetComponent<AI_Look>()){
			AI_Look aiLook = GetComponent<AI_Look>();
			aiLook.OnHit();
		}
		if(GetComponent<AI_SpriteController>()){
			AI_SpriteController spriteCon = GetComponent<AI_SpriteController>();
			spriteCon.OnHit();
		}

		//scripted sequences and wounds
		if(GetComponent<Switch>()){
			Switch station = GetComponent<Switch>();
			station.OnHit();
		}

		if(GetComponent<PlayerDeath>()){
			PlayerDeath deathCon = GetComponent<PlayerDeath>();
			deathCon.SetOrigin(originPoint);
		}

		if(GetComponent<OnHit_PlayAnim>()){
			OnHit_PlayAnim hitAnimCon = GetComponent<OnHit_PlayAnim>();
			hitAnimCon.PlayHitAnim();
		}
}
}
