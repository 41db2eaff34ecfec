/*
 * Ends a level once the player presses the elevator switch while within rangeToPlayer: OnSwitch
 * plays the button sound and animation, then the Wait coroutine calls EndLevel a tenth of a second
 * later. EndLevel pauses gameplay objects, calls ChangeLevel(1) on the LevelManager, and picks
 * simScreenName when the new level reaches the building's total (marking the building complete) or
 * nextLevelName otherwise. It then starts the matching music and player emote, records and saves
 * progress, hands the chosen scene name to ChangeLevel and opens the post-game popup.
 */
using UnityEngine;
using System.Collections;

public class EndPoint : MonoBehaviour {

	public string nextLevelName = string.Empty;
	public string simScreenName = string.Empty;

	public float rangeToPlayer;
	public PackedSprite buttonSprite;
	/// <summary>
	/// Guards EndLevel so repeated switch presses run the ending sequence only once per instance.
	/// </summary>
	private bool hasEnded = false;

	public void EndLevel()
	{
		if(!hasEnded)
		{
			hasEnded = true;

			GameObject audioGo = GameObject.Find("AudioControl");
			MusicControllerGameplay audio = audioGo.GetComponent<MusicControllerGameplay>();

			GameObject gc = GameObject.FindGameObjectWithTag("GameControl");
			LevelManager levelManager = gc.GetComponent<LevelManager>();

			PauseGame pauseGame = gc.GetComponent<PauseGame>();
			pauseGame.PauseObjectsOnly(true);
			pauseGame.DisablePauseMenu();

			string nextScreenString = string.Empty;

			//Move to next level
			levelManager.ChangeLevel(1);

			// Set only on the last level of a building; it selects the player's emote below.
			bool completedCurrentBuilding = false;

			//Last level of the building finished: go to the sim screen and mark the building complete
			if(levelManager.GetCurrentLevel() >= levelManager.GetTotalLevels())
			{
				nextScreenString = simScreenName;
				SetBuildingAsComplete();
				audio.StartEndRaidEventMusic();
				completedCurrentBuilding = true;
			}
			else
			{
				nextScreenString = nextLevelName;
				audio.StartEndLevelEventMusic();
			}
			
			//Player Emote!
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			CharacterVoiceController voiceControl = player.GetComponent<CharacterVoiceController>();
			voiceControl.EndLevelEmote(completedCurrentBuilding);

			SaveGameManager saveGameMan = gc.GetComponent<SaveGameManager>();
			saveGameMan.LevelComplete();
			saveGameMan.SavePrefs();

			ChangeLevel changeLevel = gc.GetComponent<ChangeLevel>();
			changeLevel.SetSceneName(nextScreenString);	

			//Stuff for post game popup
			GameObject guiControl = GameObject.Find("GUIControl");
			GUIController guiCon = guiControl.GetComponent<GUIController>();
			guiCon.OnPostGamePopup();
		}
	}

	public void OnSwitch()
	{	
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		float distFromPlayer = Vector3.Distance(player.transform.position, transform.position);

		// The sound below plays on every press, in or out of range; only the button animation and
		// the level end depend on distance.
		AI_AudioController ac = gameObject.GetComponent<AI_AudioController>();
		ac.PlayOneShot("event:/prop/end/elevatorbutton");
		
		//Ensures player touched elevator
		if(distFromPlayer <= rangeToPlayer)
		{
			//Animates button
			if(buttonSprite != null)
			{
				buttonSprite.PlayAnim("On");
			}
				
			//Waits a bit before ending level	
			StartCoroutine("Wait");
		}
	}

	private void SetBuildingAsComplete()
	{
		GameObject gc = GameObject.FindGameObjectWithTag("GameControl");
		SaveGameManager saveGameMan = gc.GetComponent<SaveGameManager>();
		saveGameMan.SetCurrentBuildingAsComplete();
	}
	
	private IEnumerator Wait()
	{
		// EndLevel runs 0.1 seconds after the press; the hasEnded flag makes overlapping Wait
		// coroutines harmless.
		yield return new WaitForSeconds(0.1f);
		EndLevel();
	}
}
