using UnityEngine;

/// <summary>
/// Has no fields or logic. Every callback here is empty.
/// </summary>
public class ProjectilePassThrough : MonoBehaviour {

	public ProjectilePassThrough() {

	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
