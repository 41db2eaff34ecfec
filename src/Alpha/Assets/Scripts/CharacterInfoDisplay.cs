/*
 * Holds Inspector-assigned references to a character prefab, text labels and ability icons; its
 * empty Start and Update fill in nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterInfoDisplay : MonoBehaviour {

    public Transform characterPrefab;

    public Text characterName;
    public Text characterHealth;
    public Text characterSpeedText;
    public Text characterArmorText;
    public Image[] abilityIcons;

	void Start () 
    {


	}

    void Update()
    {


    }
}
