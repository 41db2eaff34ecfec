/*
 * Scrolls a text rect upward from just below the canvas to just above it, then resets it and
 * deselects the panel.
 */
using UnityEngine;

public class ScrollingText : MonoBehaviour {

	public RectTransform textRect;
	public float scrollSpeed;
	public float dismissTime;
	public bool dismissOnEsc;
	float startYPos;
	float endYPos;
	bool isScrolling;
	float tParam;
	float yPos;

	void Start () {
	
	}

	void Update ()
	{

		if (isScrolling)
		{
			tParam += Time.deltaTime * scrollSpeed;
			// Lerp clamps tParam at 1, so one pass takes 1/scrollSpeed seconds before the end
			// check below fires.
			yPos = Mathf.Lerp(startYPos, endYPos, tParam);
			textRect.anchoredPosition = new Vector2(textRect.anchoredPosition.x, yPos);

			if (textRect.anchoredPosition.y >= endYPos)
			{
				StopScroll();
			}

			if (dismissOnEsc && Input.GetKeyDown(KeyCode.Escape))
			{
				StopScroll();
			}
		}
	}

	public void StartScroll()
	{
		isScrolling = true;
		tParam = 0;

		Canvas c = GameObject.FindObjectOfType<Canvas>();
		RectTransform canvasRT = c.GetComponent<RectTransform>();

		// With a 600-high canvas and 200-high text, the text moves from -400 to 400 and is fully
		// hidden at both ends.
		startYPos = -(canvasRT.rect.height / 2f) - (textRect.rect.height / 2f);
		endYPos = (canvasRT.rect.height / 2f) + (textRect.rect.height / 2f);

		textRect.anchoredPosition = new Vector2(textRect.anchoredPosition.x, startYPos);
	}

	public void StopScroll()
	{
		// Both Escape and a finished pass end here, returning the text below the canvas and
		// deselecting this object's PanelController.
		textRect.anchoredPosition = new Vector2(textRect.anchoredPosition.x, startYPos);
		isScrolling = false;

		PanelController panelC = GetComponent<PanelController>();
		panelC.OnDeselect();
	}
}
