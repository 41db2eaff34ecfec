using System.Linq;
using BunkerPunks.Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Combat and the HUD on a built floor: weapons, hits, pickups, deaths and what the player sees and hears.</summary>
public class CombatTests : TestBase
{
    static T On<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    static readonly Vector3 Spot = new Vector3(64, 14, 64);

    /// <summary>The player stands still in the rock above the rooms, looking along +z: nothing but what a test puts there.</summary>
    static void Arena()
    {
        GameplayTests.StartFloor(1234);
        Player.GetComponent<FPSWalkerEnhanced>().SetIsPaused(true);
        Player.transform.position = Spot;
        Player.transform.rotation = Quaternion.identity;
        Host.Frame();
    }

    /// <summary>An enemy set down by the cheat spawner, the given distance in front of the player.</summary>
    static Health Spawn(string enemy, float distance)
    {
        var spawner = new GameObject("Spawner").AddComponent<Cheat_EntitySpawner>();
        spawner.entities = new[] { Resources.Load<Transform>("Enemies/" + enemy) };
        spawner.transform.position = Spot + new Vector3(0, -2, distance);
        spawner.SpawnEntity(0);
        Host.Frame();
        GameObject spawned = GameObject.FindGameObjectsWithTag("Enemy").OrderBy(e => Vector3.Distance(e.transform.position, Spot + new Vector3(0, 0, distance))).First();
        spawned.GetComponent<AI_Movement>().SetIsPaused(true);
        spawned.GetComponent<AI_Shoot>().SetIsPaused(true);
        return spawned.GetComponent<Health>();
    }

    static void Fire()
    {
        Input.Set("Fire1", true);
        Host.Frame();
        Input.Set("Fire1", false);
        Host.Run(0.5f);
    }

    static string LastDamageNumber => Object.FindObjectsOfType(typeof(SpriteText)).Cast<SpriteText>().Last().Text;

    [Fact]
    public void G4_EachKindOfWeaponHurtsWhatItHits()
    {
        Arena();
        Health near = Spawn("Grunt", 4);
        Fire();
        Assert.Equal(20, near.currentHealth, 3);
        Assert.Equal("10", LastDamageNumber);
        Assert.Equal(59, Player.GetComponent<WeaponManager>().GetCurrWeaponAmmo());
        Object.Destroy(near.gameObject);

        Health far = Spawn("Grunt", 20);
        Fire();
        Assert.Equal(30 - 10 * (1 - 9.5f / 90), far.currentHealth, 3);
        Object.Destroy(far.gameObject);

        var weapons = Player.GetComponent<WeaponManager>();
        foreach (string weapon in new[] { "Shotgun", "Crowbar", "RocketLauncher" })
        {
            weapons.SetCurrWeapon(weapon);
            Health target = Spawn("Guard", weapon == "Crowbar" ? 1.5f : 4);
            Fire();
            Host.Run(1.5f);
            Assert.True(target.currentHealth < 60, weapon + " hurt the guard");
            Object.Destroy(target.gameObject);
        }
    }
}
