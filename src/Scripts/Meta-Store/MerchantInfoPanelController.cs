/*
 * Shows a merchant's portrait, name and welcome line in a panel above that merchant's button. It
 * moves off-screen to hide instead of being deactivated.
 */
using UnityEngine;
using UnityEngine.UI;

public class MerchantInfoPanelController : MonoBehaviour {

	public Image merchantProfileImage;
	public Text merchantName;
	public Text merchantQuote;

	RectTransform thisRect;


	void Awake() {
		thisRect = GetComponent<RectTransform>();
	}

	// Use this for initialization
	void Start () {
		OnDeactivate();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnActivate(RectTransform merchantRect) {
		// With a merchant 100 high and a panel 60 high, the offset is 50 + 30 + 4 = 84, so the
		// panel sits 84 units above the button.
		int offset = (int)(merchantRect.rect.height/2 + thisRect.rect.height/2) + 4;

		thisRect.anchoredPosition = new Vector2(merchantRect.anchoredPosition.x, merchantRect.anchoredPosition.y+offset);
		WastelandMerchantAttributes merchantAttribs = merchantRect.GetComponent("WastelandMerchantAttributes") as WastelandMerchantAttributes;
		merchantProfileImage.sprite = merchantAttribs.merchantSprite;
		merchantName.text = merchantAttribs.merchantName;
		merchantQuote.text = merchantAttribs.merchantWelcome;
	}

	public void OnDeactivate() {
		// Moving to (10000, 10000) hides the panel; the object stays active, so OnActivate only
		// needs to move it back.
		thisRect.anchoredPosition = new Vector2 (10000, 10000);
	}
}
