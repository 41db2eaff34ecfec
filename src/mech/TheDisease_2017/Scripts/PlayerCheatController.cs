using UnityEngine;
using UnityEngine.UI;

public class PlayerCheatController : MonoBehaviour {

    /// <summary>
    /// Public field so it can be toggled in the Inspector; nothing here sets it.
    /// </summary>
    public bool isGodMode;

	// Use this for initialization
	void Start () {

	
	}
	
	// Update is called once per frame
	void Update () {

    }

    public bool GetIsGodMode()
    {
        return isGodMode;
    }
}
