/*
 * Animates a UI element between its original size and a size 15 percent larger, and scales any
 * child Text's local scale by the same factor. PopUp and PopDown only set a target and a
 * direction. FixedUpdate then steps the size and text scale toward that target on each physics
 * tick and clears isPopping once the width reaches it. PopUpAndDown chains both calls with a short
 * pause.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RectTransSizeFX : MonoBehaviour 
{
	float scaleSpeed = 25f;
	float largeScale = 1.15f;

	RectTransform thisRectTrans;
	Vector2 originalSize;
	Vector2 largeSize;
	Vector2 targetSize;

	bool sizingUp = false;
	bool isPopping = false;

	RectTransform textChildRectTrans;
	Vector2 originalTextScale;
	Vector2 targetTextScale;
	Vector2 largeTextScale = new Vector2(0f, 0f);

	void Awake()
	{
		thisRectTrans = GetComponent<RectTransform> ();

		if (thisRectTrans == null)
		{
			Debug.LogWarning(this.name + " does not have a RectTransform component");
		}

		originalSize = thisRectTrans.rect.size;
		// Sizes are captured once here, so later layout changes are not picked up; for example,
		// 100x40 gives a large size of 115x46.
		largeSize = new Vector2(originalSize.x * largeScale, originalSize.y * largeScale);

		if (thisRectTrans.GetComponentInChildren<Text>())
		{
			Text textChild = thisRectTrans.GetComponentInChildren<Text>();
			textChildRectTrans = textChild.GetComponent<RectTransform>();
			originalTextScale = textChildRectTrans.localScale;
			largeTextScale = new Vector2(originalTextScale.x * largeScale, originalTextScale.y * largeScale);
		}
	}

	void Start () 
	{
	}

	void FixedUpdate()
	{
		Vector2 currSize = thisRectTrans.rect.size;
		Vector2 animatedSize = new Vector2(0f,0f);
		Vector2 animatedTextScale = new Vector2(0f,0f);
		Vector2 currTextScale = new Vector2(0f,0f);
		if (textChildRectTrans != null)
		{
			currTextScale = new Vector2(textChildRectTrans.localScale.x, textChildRectTrans.localScale.y);
		}

		// Only the width decides when growing or shrinking ends; the height follows the tween
		// without a check of its own.
		if (sizingUp && isPopping && currSize.x < targetSize.x)
		{
			animatedSize = iTween.Vector2Update(currSize, targetSize, scaleSpeed);
			thisRectTrans.sizeDelta = animatedSize;

			if (textChildRectTrans != null)
			{
				animatedTextScale = iTween.Vector2Update(currTextScale, targetTextScale, scaleSpeed);
				textChildRectTrans.localScale = new Vector3(animatedTextScale.x, animatedTextScale.y, textChildRectTrans.localScale.z);
			}
		}
		else if (!sizingUp && isPopping && currSize.x > targetSize.x)
		{
			animatedSize = iTween.Vector2Update(currSize, targetSize, scaleSpeed);
			thisRectTrans.sizeDelta = animatedSize;

			if (textChildRectTrans != null)
			{
				animatedTextScale = iTween.Vector2Update(currTextScale, targetTextScale, scaleSpeed);
				textChildRectTrans.localScale = new Vector3(animatedTextScale.x, animatedTextScale.y, textChildRectTrans.localScale.z);
			}
		}
		else
		{
			// This is reached once the width has met or passed the target, so the element stays
			// still until the next PopUp or PopDown.
			isPopping = false;
		}
	}

	public void PopUp()
	{
		targetSize = largeSize;
		targetTextScale = largeTextScale;
		sizingUp = true;
		isPopping = true;
	}

	public void PopDown()
	{
		targetSize = originalSize;
		targetTextScale = originalTextScale;
		sizingUp = false;
		isPopping = true;
	}

	public void PopUpAndDown()
	{
		StartCoroutine("OnPopUpAndDown");
	}

	IEnumerator OnPopUpAndDown()
	{
		PopUp();

		// If the element has not reached the large width within 0.1 seconds, PopDown reverses it
		// from wherever it is.
		yield return new WaitForSeconds(0.1f);

		PopDown();
	}
}
