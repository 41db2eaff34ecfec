using UnityEngine;

public class PlayerAttributes : MonoBehaviour {

    /// <summary>
    /// Unity does not serialize auto-properties, so these never appear in the Inspector.
    /// </summary>
    public string characterName { get; set; }
    public int speed {get; set;}
    public int strength { get; set; }
    public int currentXP { get; set; }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
