using UnityEngine;

public class Audio_Impact : MonoBehaviour {

	public ImpactType impactType;
	/// <summary>
	/// Unity stores the chosen value by index, so inserting or reordering entries changes existing
	/// selections.
	/// </summary>
	public enum ImpactType
	{
		wood,
		ceramic,
		steelthin,
		steelthick,
		meat
	};

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
