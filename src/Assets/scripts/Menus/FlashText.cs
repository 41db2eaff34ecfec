/*
 * Makes a text component blink between its starting color and flashColor while flashing is on.
 * Awake uses a SpriteText if one is present, otherwise a UI Text, and stores its starting color.
 * FixedUpdate accumulates time and swaps colors once the counter reaches timeBetweenFlashes.
 * SetIsFlashing starts or stops the blinking, and stopping restores the starting color.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlashText : MonoBehaviour
{

    public Color flashColor;

    public float flashSpeed = 1.0f;

    public float timeBetweenFlashes = 0.3f;

    /// <summary>
    /// Changed only through SetIsFlashing; FixedUpdate does nothing while this is false.
    /// </summary>
    bool isFlashing = false;

    bool isEZGUI = false;

    Color originalColor;

    SpriteText spriteText;

    Text unityText;

    /// <summary>
    /// Time since the last color swap, reset to zero on each swap; with timeBetweenFlashes at 0.3
    /// it grows past 0.3 over several steps, and the following step swaps.
    /// </summary>
    float holdOnFlash = 0.0f;

    /// <summary>
    /// True while the flash color is shown; decides which color the next swap applies.
    /// </summary>
    bool isFlashColor = false;

	void Awake () 
    {
        if (gameObject.GetComponent<SpriteText>())
        {
            isEZGUI = true;
        }

        if (gameObject.GetComponent<SpriteText>())
        {
            spriteText = gameObject.GetComponent<SpriteText>();

            originalColor = spriteText.color;
        }
        else
        {
            unityText = gameObject.GetComponent<Text>();

            originalColor = unityText.color;

        }

	}

    // Use this for initialization
    void Start()
    {

    }

    void FixedUpdate()
    {
        if (isFlashing)
        {
            if (isEZGUI)
            {
                if (holdOnFlash < timeBetweenFlashes)
                {
                    holdOnFlash += Time.deltaTime;
                }
                else
                {
                    holdOnFlash = 0.0f;

                    if (isFlashColor)
                    {

                        spriteText.SetColor(originalColor);

                        isFlashColor = false;
                    }
                    else
                    {

                        spriteText.SetColor(flashColor);

                        isFlashColor = true;
                    }
                }
            }
            else
            {
                if (holdOnFlash < timeBetweenFlashes)
                {
                    holdOnFlash += Time.deltaTime;
                }
                else
                {
                    holdOnFlash = 0.0f;

                    if (isFlashColor)
                    {

                        unityText.color = originalColor;

                        isFlashColor = false;
                    }
                    else
                    {
                        unityText.color = flashColor;

                        isFlashColor = true;
                    }
                }
            }
        
        }
    }

    public void SetIsFlashing(bool b)
    {
        // Acts only on a change, so repeated calls with the same value do not reset the color
        // again.
        if (isFlashing != b)
        {
            isFlashing = b;
            if (!b)
            {
                SetToDefaultColor();
            }
        }
    }

    void SetToDefaultColor()
    {
        // A non-null spriteText means Awake chose the SpriteText path.
        if (spriteText != null)
        {
            spriteText.SetColor(originalColor);
            isFlashColor = false;
        }
        else
        {
            unityText.color = originalColor;
            isFlashColor = false;
        }
    }
}
