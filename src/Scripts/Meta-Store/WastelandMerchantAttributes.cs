using UnityEngine;

/// <summary>
/// Defines a merchant's portrait, texts, unlock cost and stock.
/// </summary>
public class WastelandMerchantAttributes : MonoBehaviour {

	public Sprite merchantSprite;
	public string merchantName;
	public string merchantDescription;
	public string merchantWelcome;
	public int unlockCost;
	/// <summary>
	/// This order sets the store slot order. Null entries are skipped.
	/// </summary>
	public GameObject[] itemsForSale;
	public bool unlockedOnNewGame;

	/// <summary>
	/// greetings and smallTalk each need at least one line.
	/// </summary>
	public string[] greetings;
	public string[] smallTalk;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
