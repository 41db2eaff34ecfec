using UnityEngine;

public class SetSortingLayer : MonoBehaviour {

	public string sortingLayer;

	public SetSortingLayer() {

	}
	// Use this for initialization
	void Start () {
		// Needs a ParticleSystem on this object. The layer is set once at start.
		particleSystem.renderer.sortingLayerName = sortingLayer;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
