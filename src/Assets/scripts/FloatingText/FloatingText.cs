/*
 * Animates a pooled damage-number text. ActivateText resets its color, picks a random lifespan of
 * 1.6 to 2 seconds and a target point 0.6 to 0.9 units higher, and turns it relative to the
 * player. While the text is active and unpaused, FixedUpdate drifts it toward the target and
 * starts fading it after 0.5 seconds. The text ends when it is nearly transparent or its lifespan
 * runs out. Ending resets it and hands its transform back to the DamageTextController found in
 * Start, for reuse.
 */
using UnityEngine;

public class FloatingText : MonoBehaviour {

#region Class Variables
	private Color defaultColor;
	private SpriteText sText;
	private float totalLifespan;
	private float lifespan;
	private float tParam;
	private bool callOnDeath;
	private Vector3 targetPos;
	private DamageTextController damageTextcon;
	private bool isPaused;
	private bool isActive;

	private float maxLifespan = 2.0f;
	private float minLifespan = 1.6f;
	private float timeBeforeFade = 0.5f;
	/// <summary>
	/// An alpha of 0.009 is below the 0.01 cutoff checked in FixedUpdate, so the fade alone can end
	/// the text.
	/// </summary>
	private Color endColor = new Color(0.0f, 0.0f, 0.0f, 0.009f);
#endregion Class Variables

	public FloatingText() {

	}

#region Base Methods
	void Awake(){
		sText = GetComponent<SpriteText>();
		defaultColor = sText.Color;
	}
	void Start () {
		Initialize();
	}
	void FixedUpdate () {
		if(!isPaused && isActive){
			lifespan += Time.deltaTime;
			if(lifespan > timeBeforeFade){
				if(tParam < 1.0f){
					tParam += Time.deltaTime/totalLifespan;
				}
				// Each step lerps from the current color, not the default, so it closes a growing
				// share of the remaining gap and the fade speeds up as tParam rises.
				sText.Color = Color.Lerp(sText.Color, endColor, tParam);
			
				if(sText.Color.a <= 0.01f){
					callOnDeath = true;
				}
			}
			// Vector3Update eases the position toward targetPos on each step, with totalLifespan
			// passed as its speed value.
			Vector3 traveling = iTween.Vector3Update(transform.position, targetPos, totalLifespan);
			transform.position = traveling;

			if(lifespan > totalLifespan){
				callOnDeath = true;
			}

			if(callOnDeath){
				OnDeath();
			}
		}
	}
#endregion Base Methods

//Initialize
	public void Initialize (){
		GameObject gameControl = GameObject.Find("GameControl");
		damageTextcon = gameControl.GetComponent<DamageTextController>();
	}

//set for animation - called from damage text controller
	public void ActivateText(){
		sText.SetColor(defaultColor);
		tParam = 0.0f;
		totalLifespan = Random.Range(minLifespan, maxLifespan);
		callOnDeath = false;
		targetPos = new Vector3(transform.position.x, transform.position.y + Random.Range(0.6f, 0.9f), transform.position.z);
		GameObject target = GameObject.FindGameObjectWithTag("Player");
		Transform playerTransform = target.transform;
		transform.LookAt(playerTransform.position);
		transform.Rotate(new Vector3(0,180,0));
		isActive = true;
	}

	private void OnDeath(){
		// The lifespan is reset here because ActivateText does not reset it.
		lifespan = 0.0f;
		isActive = false;
		damageTextcon.RecycleText(transform);
	}

	/* called externally*/
	public void SetIsPaused(bool b){
		isPaused = b;
	}

}
