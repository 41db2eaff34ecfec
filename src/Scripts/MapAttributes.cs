using UnityEngine;

/// <summary>
/// Holds the background sprite for a map and has no behaviour of its own.
/// </summary>
public class MapAttributes : MonoBehaviour {

    public Sprite mapBackground;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
