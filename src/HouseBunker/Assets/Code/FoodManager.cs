/*
 * Keeps food settings (a per-person consumption rate and hunger damage) and a count of consecutive
 * hungry days that other code reads and writes through the getter and setter.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class FoodManager : MonoBehaviour
{
    public int consumptionRatePerPerson = 2;
    public int hungerDamage = 2;

    private int currentFood;
    private int consumption;
    private int consecutiveHungryDays;

    private List<Transform> characters;

	void Awake ()
    {
	
	}

	void Start ()
    {
      
	}

    void ConsumeFood()
    {

    }

    public void SetConsecutiveHungryDays(int i)
    {
        consecutiveHungryDays = i;
    }

    public int GetConsecutiveHungryDays()
    {
        return consecutiveHungryDays;
    }
}
