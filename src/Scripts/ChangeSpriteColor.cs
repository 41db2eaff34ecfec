/*
 * Switches a SpriteRenderer's colour between highlight, inactive, completed and the sprite's
 * starting colour. The last call wins, so restoring neutral also clears the completed tint.
 */
using UnityEngine;

public class ChangeSpriteColor : MonoBehaviour {

    public Color highlightedColor;
    public Color inactiveColor;
    public Color completedColor;
    Color neutralColor;

    SpriteRenderer spriteRenderer;

    // Use this for initialization
    void Awake()
    {
        spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        // Captured once from the renderer's initial colour; SetIsActive(true) and
        // SetMouseOver(false) restore it.
        neutralColor = spriteRenderer.color;
    }
	
	void Start () {
	
	}

    void Update()
    {

    }

    public void SetIsCompleted(bool b)
    {
        // Passing false does nothing, so only another setter replaces the completed colour.
        if (b)
        {
            spriteRenderer.color = completedColor;
        }
    }

    public void SetIsActive(bool b)
    {
        if (!b)
        {
            spriteRenderer.color = inactiveColor;
        }
        else
        {
            spriteRenderer.color = neutralColor;
        }
    }

    public void SetMouseOver( bool b )
    {
        if ( b )
        {
            spriteRenderer.color = highlightedColor;
        }

        if (!b)
        {
            spriteRenderer.color = neutralColor;
        }
    }

    public void ChangeColor(Color c)
    {
        spriteRenderer.color = c;
    }
}
