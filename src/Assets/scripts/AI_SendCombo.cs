/*
 * Adds one kill to the player's combo when this enemy dies, unless HasExploded was called first,
 * so an explosion-flagged enemy's death does not count.
 */
using UnityEngine;

public class AI_SendCombo : MonoBehaviour {
    bool hasExplodedAttack = false;
    bool isDead = false;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    void OnDeath()
    {
        // isDead keeps a repeated OnDeath from counting the same enemy twice.
        if (!hasExplodedAttack && !isDead)
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            ComboManager cb = player.GetComponent<ComboManager>();
            cb.AddKill();
            isDead = true;
        }
    }

    public void HasExploded()
    {
        hasExplodedAttack = true;
    }
}
