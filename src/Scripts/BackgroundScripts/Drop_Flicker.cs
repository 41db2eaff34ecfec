/*
 * Times out an enemy drop. Update counts down a 5.5 s lifespan while unpaused. Below 2.6 s the
 * sprite and light blink. Below 0.9 s they blink faster, below 0.25 s both are hidden, and below 0
 * the object sends OnDeath and destroys itself.
 */
using UnityEngine;

public class Drop_Flicker : MonoBehaviour 
{	private float lifespan = 5.5f; // how long an enemy drop lives before fading away
	private float time_startFlickering = 2.6f;
	private float time_startFastFlickering = 0.9f;
	private float time_disappear = 0.25f;
	private float flickerSpeed = 0.11f;
	
	private PackedSprite sprite;
	private Light pointLight;
	private float timeSinceLastFlicker;
	
	void Start () 
	{
		sprite = GetComponentInChildren<PackedSprite>();
		if (sprite == null)
		{
			Debug.Log ("There is no PackedSprite Component attacked to " + transform.name);
		}
		pointLight = GetComponentInChildren<Light>();
		if (pointLight == null)
		{
			Debug.Log ("There is no point light attached to " + transform.name);
		}
	}
	
	private bool isPaused = false;
	
	void Update () 
	{
		if(!isPaused)
		{
			// count-down lifespan, if end is reached, destroy
			lifespan -= Time.deltaTime;
			if (lifespan < 0)
			{
				this.Death();
			}
			else if (lifespan < time_disappear)
			{
				if (!sprite.IsHidden())
				{
					sprite.Hide(true);
					pointLight.enabled = false;
				}
			}
			else if (lifespan < time_startFastFlickering)
			{
				Flicker(0.45f);
			}
			else if (lifespan < time_startFlickering)
			{
				Flicker(1);
			}
		}
	}
	
	private void Flicker(float rate)
	{
		timeSinceLastFlicker += Time.deltaTime;
		// The toggle interval is flickerSpeed × rate: 0.11 s at rate 1 and about 0.05 s at rate
		// 0.45.
		if (timeSinceLastFlicker > flickerSpeed * rate)
		{
			bool isHidden = sprite.IsHidden();
			sprite.Hide(!isHidden);
			// The light takes the sprite's previous hidden state, so it turns on as the sprite
			// reappears and off as it hides.
			pointLight.enabled = isHidden;
			timeSinceLastFlicker = 0;
		}
	}
	
	private void Death()
	{
		SendMessage("OnDeath", SendMessageOptions.DontRequireReceiver);
		Destroy(gameObject);
	}
	
	public void SetIsPaused(bool b){isPaused = b;}
}
