using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*
 * The bunker's punks (Characters/ prefabs with CharacterStats) and the fallen ones; SimSaveLoad keeps them.
 * When the bunker scene starts after a run, the run's end is dealt with: a runner who did not come back has died,
 * a completed building is a turn.
 */
public class CharacterManager : MonoBehaviour
{
	private List<Transform> characters = new List<Transform>();
	private List<Transform> deadCharacters = new List<Transform>();
	private SimSaveLoad saveLoad;
	private SimGUIControl guiCon;

	void Awake()
	{
		saveLoad = GetComponent<SimSaveLoad>();
	}

	void Start()
	{
		guiCon = GameObject.Find("GUIControl").GetComponent<SimGUIControl>();
		characters = LoadPunks(PlayerPrefs.GetString("Roster"));
		deadCharacters = LoadPunks(PlayerPrefs.GetString("DeadPunks"));

		if (characters.Count == 0 && deadCharacters.Count == 0)
		{
			//a new game: its starting punks
			int startingPopulation = GetComponent<BunkerAttributes>().GetStartingPopulation();
			for (int i = 0; i < startingPopulation; i++)
			{
				AddPunk();
			}
		}
		else if (PlayerPrefs.GetInt("hasStartedNewRun") == 1)
		{
			StartCoroutine(OnRunEnded());
		}
		UpdateGUI();
	}

	//Once the bunker's screens have started: a runner who did not complete the building has died, a completed one is a turn
	private IEnumerator OnRunEnded()
	{
		yield return null;
		PlayerPrefs.SetInt("hasStartedNewRun", 0);
		if (PlayerPrefs.GetInt("isCurrentlyRunning") == 1)
		{
			OnRunnerDied();
		}
		else
		{
			GetComponent<TurnManager>().ProcessTurn();
		}
	}

	private List<Transform> LoadPunks(string names)
	{
		List<Transform> punks = new List<Transform>();
		foreach (string punkName in names.Split('|'))
		{
			GameObject punk = Resources.Load("Characters/" + punkName) as GameObject;
			if (punkName != string.Empty && punk != null)
			{
				punks.Add(punk.transform);
			}
		}
		return punks;
	}

	public List<Transform> GetCharacters()
	{
		return characters;
	}

	public List<Transform> GetDeadCharacters()
	{
		return deadCharacters;
	}

	public int GetCurrentCharacterCount()
	{
		return characters.Count;
	}

	//A recruit: one of the unlocked punks who is neither in the bunker nor fallen
	public void AddPunk()
	{
		List<Transform> recruits = new List<Transform>();
		foreach (Object punk in Resources.LoadAll("Characters", typeof(Transform)))
		{
			Transform t = (Transform)punk;
			if (!saveLoad.GetItemLocked(t.name) && !characters.Contains(t) && !deadCharacters.Contains(t))
			{
				recruits.Add(t);
			}
		}
		if (recruits.Count > 0)
		{
			characters.Add(recruits[Random.Range(0, recruits.Count)]);
			saveLoad.SaveGame();
		}
	}

	public void UpdateGUI()
	{
		guiCon.DisplayPunks();
	}

	//The runner came back from a completed building
	public void OnBuildingComplete()
	{
		guiCon.ActiveBunkerOnRunComplete();
		saveLoad.SaveGame();
	}

	private void OnRunnerDied()
	{
		Transform runner = characters.Find(c => c.name == saveLoad.GetCurrentRunnerName());
		if (runner == null)
		{
			return;
		}
		characters.Remove(runner);
		deadCharacters.Add(runner);
		saveLoad.SaveGame();
		UpdateGUI();
		guiCon.ActivateEpitaphPanel(runner);
		if (characters.Count == 0)
		{
			SendMessage("OnGameOver");
		}
	}
}
