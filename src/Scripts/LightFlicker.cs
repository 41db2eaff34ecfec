/*
 * Makes a Light blink on and off at random intervals; whether a given instance flickers at all is
 * rolled once, in Start.
 */
using UnityEngine;

public class LightFlicker : MonoBehaviour {

    public int oddsOfFlickering = 10; //	this number determins liklihood of flicker occuring, 0 is not possible, 100 is guaranteed
    public float minOnFlicker = 0.05f;
    public float maxOnFlicker = 1.2f;
    public float minOffFlicker = 0.1f;
    public float maxOffFlicker = 0.4f;

    bool isFlickering = false;
    float flickerTimer = 0.0f;
    Light lightAttribs;
    float timeOn = 0.0f;
    float timeOff = 0.0f;
    bool isPaused = false;

	// Use this for initialization
	void Start () {
        lightAttribs = gameObject.GetComponent<Light>();
	
		if ( lightAttribs == null )
        {
            Debug.LogWarning("No Light Component attacked to " + gameObject.name);
        }

        // r runs from 0 to 99, so oddsOfFlickering 10 gives a 10% chance; 0 never flickers and 100
        // always does.
        int r = Random.Range(0, 100);
        if ( r < oddsOfFlickering)
        {
            isFlickering = true;
        }
	}
	
	void FixedUpdate () {

        // Both timers start at 0, so with the light on, the first step after the timer passes 0
        // switches it off. Each switch resets the timer and rolls the length of the next phase,
        // and pausing freezes both the timer and the light state.
        if (isFlickering && !isPaused)
        {
            if (lightAttribs.enabled == true && flickerTimer > timeOn)
            {
                lightAttribs.enabled = false;
                flickerTimer = 0.0f;
                timeOff = Random.Range(minOffFlicker, maxOffFlicker);
            }
            else if (lightAttribs.enabled == false && flickerTimer > timeOff)
            {
                lightAttribs.enabled = true;
                flickerTimer = 0.0f;
                timeOn = Random.Range(minOnFlicker, maxOnFlicker);
            }

            flickerTimer += Time.deltaTime;
        }
	}

    public void SetFlickering(bool b)
    {
        isFlickering = b;
    }

    public void SetIsPaused(bool b)
    {
        isPaused = b;
    }
}
