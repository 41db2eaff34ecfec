/*
 * Shows a number that drifts up the screen and fades out. Awake finds the object named "Canvas"
 * and Start reparents the text under it. SetValue writes the signed text and picks its colour, and
 * FixedUpdate moves the text, fades it and finally destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingTextController : MonoBehaviour
{
    public Color positiveColor;
    public Color negativeColor;

    private Canvas canvas;
    private Text text;

    private float fadeTime;
    private bool isFading;
    private float timeSinceSpawn;

    private float speed = 9f;
    private float lifespan = 1.2f;
    private float delayBeforeFade = 0.4f;

    /// <summary>
    /// SetValue sets this, and the fade rebuilds text.color from its RGB with a falling alpha.
    /// </summary>
    private Color color = Color.red;

    private float lerpedAlpha = 1f;

    void Awake ()
    {
        GameObject obj = GameObject.Find("Canvas");
        canvas = obj.GetComponent<Canvas>();
        text = GetComponent<Text>();
    }

  	void Start ()
    {
        transform.SetParent(canvas.transform);
  	}
  	
    void FixedUpdate ()
    {
        // Inside FixedUpdate, Time.deltaTime gives the fixed step, so the text rises 9 units per
        // second.
        transform.Translate(Vector3.up * Time.deltaTime * speed);

        timeSinceSpawn += Time.deltaTime;

        if (timeSinceSpawn > delayBeforeFade && !isFading)
        {
            isFading = true;
        }

        // Fading starts after 0.4 s and adds deltaTime/1.2 each step, so alpha falls from 1 to 0
        // over about 1.2 s. The object is destroyed once fadeTime passes 1.
        if (fadeTime < 1f && isFading)
        {
            fadeTime += Time.deltaTime / lifespan;
            lerpedAlpha = Mathf.Lerp(1f, 0f, fadeTime);
            text.color = new Color(color.r, color.g, color.b, lerpedAlpha);
        }
        else if (fadeTime > 1f)
        {
            Destroy(gameObject);
        }
    }

    public void SetValue(int i, bool isPercent = false, bool isNumberInverse = false, bool isColorInverse = false)
    {
        string value = i.ToString();
        // The sign is stripped and rebuilt below so that isNumberInverse can flip it: -5 with
        // isNumberInverse gives "+5", 7 gives "-7", and zero gets no sign.
        value = value.Replace("-", string.Empty);

        string inverseSymbol = string.Empty;

        if (i < 0)
        {
            if (!isNumberInverse)
            {
                inverseSymbol = "-";
            }
            else
            {
                inverseSymbol = "+";
            }
        }
        else if (i > 0)
        {
            if (isNumberInverse)
            {
                inverseSymbol = "-";
            }
            else
            {
                inverseSymbol = "+";
            }
        }

        string textValue = string.Empty;

        if (isPercent)
        {
            textValue = inverseSymbol + value + "%";
        }
        else
        {
            textValue = inverseSymbol + value;
        }

        text.text = textValue;

        // The colour follows the real sign of i, swapped by isColorInverse; zero is drawn clear,
        // so it stays invisible.
        if (i == 0)
        {
            color = Color.clear;
        }
        else if (i > 0)
        {
            if (!isColorInverse)
            {
                color = positiveColor;
            }
            else
            {
                color = negativeColor;
            }
        }
        else if (i < 0)
        {
            if (!isColorInverse)
            {
                color = negativeColor;
            }
            else
            {
                color = positiveColor;
            }
        }

        text.color = color;
    }
}
