/*
 * Holds one level type's inspector-set settings (sprites, audio identifiers, tilesheet index sets,
 * light color palettes and room-generation bounds); LevelLighting loads it from a "LevelTypes/"
 * resource and reads the color arrays through its getters.
 */
using UnityEngine;

public class LevelAttributes : MonoBehaviour {

	public Sprite[] bunkerSprites;

	public string levelName;

	public string musicID;

	public string ambienceID;

	public int[] tilesheetIndexes;

	public int[] tilesheetPillarIndexes;

	public int[] tilesheetFillIndexes;

	public int[] tilesheetHallwayIndexes;

	public Color[] ambientLightColors;

	public Color[] pointLightColors;

	public int maxNumOfRooms = 6;
    public int minNumOfRooms = 4;

    public int minRoomSize = 17;
    public int maxRoomSize = 32;

    public int minCeilingHeight = 6;
    public int maxCeilingHeight = 12;

	public int oddsOfAPillar = 80;

	/// <summary>
	/// Each getter returns the stored array itself, so changes a caller makes to its elements also
	/// change this component's data.
	/// </summary>
	public int[] GetTilesheetIndexes() {
		return tilesheetIndexes;
	}

	public int[] GetTilesheetPillarIndexes() {
		return tilesheetPillarIndexes;
	}

	public int[] GetTilesheetFillIndexes() {
		return tilesheetFillIndexes;
	}

	public int[] GetTilesheetHallwayIndexes() {
		return tilesheetHallwayIndexes;
	}

	/// <summary>
	/// LevelLighting picks one color with Random.Range(0, Length), so this array must hold at least
	/// one color.
	/// </summary>
	public Color[] GetAmbientLightColors() {
		return ambientLightColors;
	}

	public Color[] GetPointLightColors() {
		return pointLightColors;
	}
}
