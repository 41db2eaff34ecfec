/*
 * Adds up the weights of the equipped armor in four slots and of the current weapon, and turns
 * weight above strength into a penalty. Weights are gathered only when an ArmorManager is present,
 * and each armor piece's weight comes from its ArmorAttributes.
 */
using UnityEngine;

public class Encumberance : MonoBehaviour
{

    //added encumberance to weapons and armor in inspector
    //can set player strength (for development at least) in Player's player module script.
    public int strength = 50;

    void Start()
    {
        UpdateEncumberance();
    }

    void Update()
    {

    }

    public void UpdateEncumberance()
    {
        int curWeight = 0;

        ArmorManager am = GetComponent<ArmorManager>();
        if (am != null)
        {
            Transform armorPiece = am.GetHeadArmor();
            if (armorPiece != null)
                curWeight += GetWeight(armorPiece);

            armorPiece = am.GetHandArmor();
            if (armorPiece != null)
                curWeight += GetWeight(armorPiece);

            armorPiece = am.GetTorsoArmor();
            if (armorPiece != null)
                curWeight += GetWeight(armorPiece);

            armorPiece = am.GetFootArmor();
            if (armorPiece != null)
                curWeight += GetWeight(armorPiece);

            WeaponManager wm = GetComponent<WeaponManager>();
            
            curWeight += wm.GetWeaponWeight ();
        }
    }

    public int GetWeight(Transform t)
    {
        int w = 0;
        // Each armor piece needs ArmorAttributes; without it, GetComponent returns null and
        // reading the weight fails.
        ArmorAttributes aa = t.GetComponent<ArmorAttributes>();
        w += aa.GetWeight();

        return w;
    }

    public int CalculateEncumberanceModifiers(int weight, int str)
    {
        int mod = 0;
        if (weight > str)
        {
            // Half the excess, rounded down by integer division: weight 65 with strength 50 gives
            // 7. At or below strength the modifier is 0.
            mod = (weight - str) / 2;
        }

        return mod;
    }

    public void SetStrengths(int s)
    {
        // Zero keeps the current strength, so an unset value can't wipe it.
        if (s != 0)
            strength = s;
    }

}
