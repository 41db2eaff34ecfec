/*
 * Holds an inspector-set sprite and string for a loading screen and returns them through getters.
 */
using UnityEngine;
using UnityEngine.UI;


public class LoadingScene : MonoBehaviour
{
	public Sprite loadingSprite;
	public string loadingString;

	public Sprite GetLoadingSprite () 
	{
		return loadingSprite;
	}

	public string GetLoadingString()
	{
		return loadingString;
	}
}
