/*
 * OnGameOver looks up the GUIControl object and passes the call to its SimGUIControl, doing
 * nothing if either is missing. OnEndGame loads the MainMenu scene.
 */
using UnityEngine;

public class GameOver : MonoBehaviour
{
  	void Start ()
    {
	
	}
	
  	void Update ()
    {
	
	}

    public void OnGameOver()
    {
        Debug.Log("Game Over");

        GameObject guiControl = GameObject.Find("GUIControl");

        if (guiControl != null)
        {
            SimGUIControl simControl = guiControl.GetComponent<SimGUIControl>();

            if (simControl != null)
            {
                simControl.OnGameOver();
            }
        }
    }

    public void OnEndGame()
    {
        Application.LoadLevel("MainMenu");
    }
}
