using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Floating UI message that grows from a flattened scale, moves toward targetPos, fades near the
/// end of its life, then destroys itself.
/// </summary>
public class EventText : MonoBehaviour {

	public float totalLifespan = 5.0f;
	public float timeBeforeFade = 1.2f;
	public bool floatsUpwardAutomatically;
	public bool movesUpwardOnNewEvent = true;
	public int yDistance = 15;

	public Color alertColor;
	Vector3 spawnScale = new Vector3(0.4f, 0.01f, 1f);
	RectTransform rectTrans;
	Text eventText;
	float lifespan;
	float textAlpha;
	Color endColor;
	Vector2 targetPos;
	bool isComplete;
	Vector3 originalScale;
	bool callOnDeath;
	float tParam;
	bool isPaused;

	// Use this for initialization
	void Awake () {

		rectTrans = GetComponent<RectTransform>();
		eventText = GetComponent<Text>();
		// SetColor also stores a fully transparent copy of the color as the fade target.
		SetColor(eventText.color);
		// Captured before Start shrinks the object to spawnScale, so FixedUpdate can grow it back
		// to this size.
		originalScale = rectTrans.localScale;



	}

	void Start(){
		rectTrans.localScale = spawnScale;
	}
	
	// Update is called once per frame
	void Update () {

		if(!isPaused){
			lifespan += Time.deltaTime;

			//alpha fade the text
			if(lifespan > (totalLifespan-timeBeforeFade)){

				//t param for lerp starts at 0 and goes to 1
				if(tParam < 1.0f){
					// Steps by deltaTime times totalLifespan, so with a lifespan of 5 this reaches
					// 1 in about 0.2 seconds.
					tParam += Time.deltaTime*totalLifespan;
				}

				//lerp the color to clear
				eventText.color = Color.Lerp(eventText.color, endColor, tParam);

				//if the text alpha is nearly zero, time to destroy it
				if(eventText.color.a <= 0.01f){
					// The object is destroyed in FixedUpdate, not here.
					callOnDeath = true;
				}



			}

		}



	}

	void FixedUpdate(){


		if(!isPaused){
			Vector2 _updatedPos;
			Vector3 _updatedScale;

			//Pop out of the ground on awake
			if(rectTrans.anchoredPosition != targetPos && !floatsUpwardAutomatically){
			
				_updatedPos = iTween.Vector2Update(rectTrans.anchoredPosition, targetPos, 35f);
				rectTrans.anchoredPosition = _updatedPos;
			}
			
			if(rectTrans.localScale != originalScale){

				_updatedScale = iTween.Vector3Update(rectTrans.localScale, originalScale, 18f);
				rectTrans.localScale = _updatedScale;

			}
			
			//if the lerp is complete
			if(lifespan > totalLifespan && !isComplete){
				isComplete = true;
			}
			
			//destroy at the last minute, after other scripts have run.
			if(callOnDeath){
				OnDeath();
			}

			//float upwards over time if it is set to.
			if(floatsUpwardAutomatically){
				// In auto-float mode the pop-in move above is skipped, and totalLifespan is used
				// as the speed.
				rectTrans.anchoredPosition = iTween.Vector2Update(rectTrans.anchoredPosition, targetPos, totalLifespan);

			}


		}


	}

	public void SetEventText(string s, string type="neutral"){
		eventText.text = s;

		//maybe set a different color
		//red is used for indicating an alert. Will be used where there arer failure conditions so that warnings are more obvious
		if(type == "alert"){
			SetColor(alertColor);

		}


	}

	public void OnNewEvent(){
		//shift the event post by yDistance points on the y axis

		float _shiftY = yDistance;
		
		if(!movesUpwardOnNewEvent){
			// A negative shift moves the target down instead.
			_shiftY = -_shiftY;
		}

		targetPos = new Vector2(targetPos.x, targetPos.y+_shiftY);

	}

	public void FadeNow(){
		// Jumps to the start of the fade rather than destroying at once.
		lifespan = totalLifespan-timeBeforeFade;
	}

	public void OnDeath(){
		eventText.enabled = false;
		Destroy(this.gameObject);
	}

	void SetColor(Color c){
		eventText.color = c;
		endColor = new Color(c.r, c.g, c.b, 0f);

	}



	//encapsulated variables

	public bool GetIsComplete(){
		return isComplete;
	}

	public void SetTargetPos(Vector2 pos){
		targetPos = pos;
	}

	public void SetTotalLifeSpan(float f){
		totalLifespan = f;
	}

	public void SetMoveUpwardsOnNewEvent(bool b){
		movesUpwardOnNewEvent = b;
	}

	public void SetIsPaused(bool b){
		// While paused, lifespan, movement, scaling and fading all stop.
		isPaused = b;
	}



}
