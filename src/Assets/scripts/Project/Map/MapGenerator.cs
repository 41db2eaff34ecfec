/*
 * Builds the bunker map from a randomly chosen prefab under Resources "MapPrefabs". Start seeds
 * Unity's random generator first, then generation runs. Generation sets the map background, copies
 * settings from each prefab bunker to the panel bunker at the same child index, rolls each
 * bunker's floors and level seeds, names it, gives it a sprite and shifts it to a random point
 * near its prefab rect. Every result comes from one shared random sequence, so the same seed
 * rebuilds the same map only while the number and order of Random calls stay the same.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class MapGenerator : MonoBehaviour {

	public Sprite[] multiBunkerSprites;
	public Sprite[] hqBunkerSprites;

	public int gameSeed;

	private SimSaveLoad saveLoad;
	private MapPanelController mapController;
	private Transform mapPrefab;
	private MapAttributes mapAttribs;
	private BunkerNameGenerator nameGen;

	void Awake(){

		mapController = GetComponent<MapPanelController>();
		nameGen = GetComponent<BunkerNameGenerator>();
		GameObject simGameControl = GameObject.Find("SimGameControl");
		saveLoad = simGameControl.GetComponent<SimSaveLoad>();
	}

	void Start () {

		// A gameSeed of 0 in the inspector means "use the seed stored by SimSaveLoad"; any other
		// value overrides it.
		if (gameSeed == 0){
			Random.seed = saveLoad.GetGameSeed();
		}else{
			Random.seed = gameSeed;
		}

		GenerateMap();
	}

	void Update () {

		if (Input.GetKeyDown(KeyCode.U)){
			// Only picks a new prefab and mapAttribs; background and bunkers are not reapplied,
			// but the random sequence does advance.
			SetMapPrefab();
		}
	}

	private void GenerateMap(){

		// The prefab must be chosen first because the next two steps read mapPrefab and
		// mapAttribs. SetLockedBunkers comes after SetCorpBunkers so the saved lock and completion
		// state overwrites the values copied from the prefab.
		SetMapPrefab();
		SetMapBackground();
		SetCorpBunkers();
		mapController.SetLockedBunkers();
		mapController.DeactivateMapPanel();
	}

	private void SetMapPrefab(){

		Transform[] prefabs = Resources.LoadAll<Transform>("MapPrefabs");
		// The int overload of Random.Range excludes its upper bound, so with 3 prefabs randIndex
		// is 0, 1 or 2.
		int randIndex = Random.Range(0, prefabs.Length);
		mapPrefab = prefabs[randIndex];
		mapAttribs = mapPrefab.GetComponent<MapAttributes>();
	}

	private void SetMapBackground(){

		Image image = GetComponent<Image>();
		image.sprite = mapAttribs.mapBackground;
	}

	private void SetCorpBunkers(){

		RectTransform prefabBunkers = mapPrefab.FindChild("Bunkers").GetComponent<RectTransform>();
		RectTransform prefabRects = mapPrefab.FindChild("Rects").GetComponent<RectTransform>();
		RectTransform bunkers = transform.FindChild("Bunkers").GetComponent<RectTransform>();

		// Bunkers are paired purely by child index, so the prefab's Bunkers and Rects must each
		// have at least as many children as this panel's Bunkers.
		for (int i = 0; i < bunkers.childCount; i++){

			RectTransform bunker = bunkers.GetChild(i).GetComponent<RectTransform>();
			RectTransform prefabBunker = prefabBunkers.GetChild(i).GetComponent<RectTransform>();

			SetBunkerAttribs(bunker, prefabBunker);

			RectTransform prefabBunkerRect = prefabRects.GetChild(i).GetComponent<RectTransform>();
			// The offset spans half the rect's size each way: for a rect 100 wide,
			// Random.Range(-50, 50) gives -50 to 49. That offset is added to the rect's anchored
			// position.
			int randXOffset = Random.Range((int)(-prefabBunkerRect.rect.size.x)/2, (int)(prefabBunkerRect.rect.size.x/2));
			int randYOffset = Random.Range((int)(-prefabBunkerRect.rect.size.y)/2, (int)(prefabBunkerRect.rect.size.y/2));
			bunker.anchoredPosition = new Vector2(prefabBunkerRect.anchoredPosition.x + randXOffset, prefabBunkerRect.anchoredPosition.y + randYOffset);
		}
	}

	private void SetBunkerAttribs(RectTransform bunker, RectTransform prefabBunker){

		// Assign attributes to the corp bunker gameobject, based on the correlating prefab bunker

		CorpBunkerAttributes cba = bunker.GetComponent<CorpBunkerAttributes>();
		CorpBunkerAttributes prefabCba = prefabBunker.GetComponent<CorpBunkerAttributes>();

		// Unlock bunkers
		for (int i = 0; i < 5; i++){
			if (i < prefabCba.unlockBunkers.Length){
				string bunkerName = prefabCba.unlockBunkers[i].name;
				GameObject go = GameObject.Find(bunkerName);
				RectTransform returnBunker = go.GetComponent<RectTransform>();
				cba.unlockBunkers[i] = returnBunker;
			}else{
				cba.unlockBunkers[i] = null;
			}
		}

		cba.isLocked = prefabCba.isLocked;
		cba.isCompleted = prefabCba.isCompleted;
		cba.isLastBunker = prefabCba.isLastBunker;

		// Generate random floors, based on potential level types and the number of floors

		for (int i = 0; i < prefabCba.floors.Count(); i++){

			// Each floor draws a type uniformly from potentialLevelTypes and gets its own seed
			// from 0 to 999998. Both arrays are written at the same index, so levelSeeds must be
			// at least as long as floors.
			int randIndex = Random.Range(0, prefabCba.potentialLevelTypes.Length);
			cba.floors[i] = prefabCba.potentialLevelTypes[randIndex];
			cba.levelSeeds[i] = Random.Range(0, 999999);

		}


		// Find most frequent type of bunker for the naming and graphic scheme
		Dictionary<string, int> types= new Dictionary<string, int>();

		for (int i = 0; i < prefabCba.potentialLevelTypes.Length; i++){

			// Every potential type starts at 0, so types that were never rolled still take part in
			// the mode search below.
			types[prefabCba.potentialLevelTypes[i].name] = 0;
		}


		for (int i = 0; i < cba.floors.Length; i++){

			if (cba.floors[i] != null){
				types[cba.floors[i].name] += 1;
			}
		}

		bool multi = false;
		int highestCount = 0;
		string modeType = string.Empty;

		List<string> typeNames = types.Keys.ToList();
		// A tie with the current highest count sets multi; a strictly higher count clears it.
		// Example: Medical 2, Security 2, Offices 1 gives Medical (multi false), then Security
		// ties (multi true), then Offices is skipped, so the result is "multi". Ties at a lower
		// count are undone by a later higher count, so visiting order does not change the outcome.
		// If every count is 0, the result is multi.
		for (int i = 0; i < types.Count; i++){

			if (types[typeNames[i]] >= highestCount){

				if (highestCount == types[typeNames[i]]){

					multi = true;

				}else{

					multi = false;

				}

				highestCount = types[typeNames[i]];
				modeType = typeNames[i];
			}
		}

		if (multi){
			modeType = "multi";
		}


		// Assign sprite graphic - HQ overrides the corporate bunker graphic

		Image image = bunker.GetComponent<Image>();
		string newName = string.Empty;

		// The last bunker always wins over the mode type. A single type loads
		// "LevelTypes/<typeName>" from Resources, so that name must match a resource there. Each
		// branch makes one Random call for the sprite.
		if (cba.isLastBunker){
			int rand = Random.Range(0, hqBunkerSprites.Length);
			image.sprite = hqBunkerSprites[rand];
			newName = "Fero Corporate Headquarters";
		}else if (modeType != "multi"){
			GameObject goLevelType = Resources.Load("LevelTypes/" + modeType) as GameObject;
			LevelAttributes la = goLevelType.GetComponent<LevelAttributes>();
			int rand = Random.Range(0, la.bunkerSprites.Length);
			image.sprite = la.bunkerSprites[rand];
			newName = nameGen.GetGeneratedName(modeType);
		}else if (modeType == "multi"){
			int rand = Random.Range(0, multiBunkerSprites.Length);
			image.sprite = multiBunkerSprites[rand];
			newName = nameGen.GetGeneratedName(modeType);
		}

		cba.bunkerName = newName;
		cba.baseDifficultyLevel = prefabCba.baseDifficultyLevel;

	}


}
