using UnityEngine;

/// <summary>
/// Read by MetaGameControl on purchase, and adds 1 to the bunker starting population.
/// </summary>
public class MetaModifiers : MonoBehaviour {

	public bool increasesStartingPopulationBy1;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
