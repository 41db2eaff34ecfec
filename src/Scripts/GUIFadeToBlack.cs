/*
 * Fades a black image, spawned from the GUI/FadeToBlackLayer resource onto the "Canvas" object, in
 * from clear or out from black. Each fade call builds a new layer and resets tParam, then after
 * startFade seconds Update moves alpha from originalAlpha to targetAlpha. Only FadeFromBlack
 * destroys its layer when done; the layer from FadeToBlack stays on screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GUIFadeToBlack : MonoBehaviour {

	public float fadeSpeed = 2.0f;
	public float startFade = 0.0f;

	Transform fadeToBlackLayer;
	bool isFading;
	Image img;
	float alphaValue;
	float tParam;
	float targetAlpha;
	float originalAlpha;
	bool destroyAfterFade;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
		if(isFading){
			// tParam grows by fadeSpeed per second, so fadeSpeed 2 finishes in 0.5 seconds;
			// Mathf.Lerp clamps tParam above 1 to exactly targetAlpha.
			tParam += Time.deltaTime * fadeSpeed;
			alphaValue = Mathf.Lerp(originalAlpha, targetAlpha, tParam);
			img.color = new Color(img.color.r, img.color.g, img.color.b, alphaValue);

			if(img.color.a == targetAlpha && fadeToBlackLayer != null && destroyAfterFade){
				isFading = false;
				GameObject.Destroy(fadeToBlackLayer.gameObject);
			}
		}
	}

	public void FadeFromBlack(){


		CreateFadeLayer();

		originalAlpha = 1.0f;
		targetAlpha = 0.0f;
		img.color = Color.black;

		destroyAfterFade = true;

		tParam = 0;

		StartCoroutine(StartFade());

	}

	void CreateFadeLayer(){

		GameObject go = Resources.Load("GUI/FadeToBlackLayer") as GameObject;

		fadeToBlackLayer = Instantiate(go.transform, Vector3.zero, Quaternion.identity) as Transform;

		GameObject _parentCanvasGO = GameObject.Find("Canvas"); 
		Canvas _parentCanvas = _parentCanvasGO.GetComponent<Canvas>();

		img = fadeToBlackLayer.GetComponent<Image>();
		RectTransform _rectTrans = fadeToBlackLayer.GetComponent<RectTransform>();

		_rectTrans.SetParent(_parentCanvas.transform);
		_rectTrans.offsetMax = new Vector2(2000,2000);
		// Being the last sibling draws the layer above the canvas's other children.
		_rectTrans.SetAsLastSibling();

		//Setting position on canvas
		_rectTrans.anchoredPosition = new Vector2(0,0);
	}

	public void FadeToBlack(){
		CreateFadeLayer();

		img.color = Color.clear;
		originalAlpha = 0.0f;
		targetAlpha = 1.0f;
		tParam = 0;

		destroyAfterFade = false;

		StartCoroutine(StartFade());

	}

	IEnumerator StartFade(){
		yield return new WaitForSeconds(startFade);
		isFading = true;
	}






}
