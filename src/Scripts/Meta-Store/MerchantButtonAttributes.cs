using UnityEngine;

/// <summary>
/// Carries the item shown on a store button so tooltips and PurchaseItem can read it.
/// </summary>
public class MerchantButtonAttributes : MonoBehaviour {

	public int Price { get; set; }
	public string ItemDescription { get; set; }
	public string ItemName { get; set; }
	public string ItemLabel { get; set; }
	public GameObject ItemPrefab { get; set; }


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
