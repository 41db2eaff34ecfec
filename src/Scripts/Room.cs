using UnityEngine;

/// <summary>
/// Holds references to a room's doors and has no behaviour of its own.
/// </summary>
public class Room : MonoBehaviour {

    public Transform[] doors;

	// Use this for initialization
	void Start () {
	}
}
