/*
 * Half a second after start, and only when enabled, checks that the Steam user owns this game and
 * quits if not. Outside the editor, it first deletes steam_appid.txt and quits if the file is
 * still there.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using Steamworks;

public class SteamVerification : MonoBehaviour {
	public bool enableSteamVerification = false;
	
	// Use this for initialization
	void Start () {
		if (enableSteamVerification == true) {
			StartCoroutine (CheckSteamVerfication ());
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator CheckSteamVerfication()
	{
		// If SteamManager is still not initialized after this wait, the coroutine ends and no
		// ownership check happens.
		yield return new WaitForSeconds(0.5f);
		if (SteamManager.Initialized)
		{
			AppId_t appID = SteamUtils.GetAppID();
			// The app ID is read before the file is removed, and the subscription check below uses
			// that saved value.
			DeleteSteamAppID();
			
			if (SteamApps.BIsSubscribedApp(appID))
			{
				Debug.Log("This game is owned");
			}
			else
			{
				Debug.LogError("This game is not in the Steam Library");
				Application.Quit();
			}
		}
	}
	
	void DeleteSteamAppID()
	{
		if (Application.isEditor) { return; }
		if (File.Exists("steam_appid.txt"))
		{
			try
			{
				File.Delete("steam_appid.txt");
			}
			catch(UnityException e)
			{
				Debug.Log(e.Message);
			}
			
			// Success is judged by this second existence check, not by the try block, so a file
			// left in place ends the game.
			if (File.Exists("steam_appid.txt"))
			{
				Debug.LogError("Cannot delete steam_appid.txt. Quitting...");
				Application.Quit();
			}
		}
	}
}
