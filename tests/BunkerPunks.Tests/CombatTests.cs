/*
 * Tests for combat and the HUD on a generated floor, driven by simulated input and frame steps.
 * Arena starts a floor and freezes the player at a fixed spot. Spawn then drops a paused enemy a
 * set distance ahead, and Fire presses and releases the trigger. Each test then reads back health,
 * ammo, HUD texts, event-log lines and played sounds. The helpers depend on Arena running first,
 * because Spawn and Fire both measure from the same Spot the player was moved to.
 */
using System.Linq;
using BunkerPunks.Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Combat and the HUD on a built floor: weapons, hits, pickups, deaths and what the player sees and hears.</summary>
public class CombatTests : TestBase
{
    /// <summary>
    /// Throws if no object has that name, so a renamed scene object shows up as a null reference
    /// rather than a failed assert.
    /// </summary>
    static T On<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    static readonly Vector3 Spot = new Vector3(64, 14, 64);

    /// <summary>The player stands still in the rock above the rooms, looking along +z: nothing but what a test puts there.</summary>
    static void Arena()
    {
        GameplayTests.StartFloor(1234);
        // Pausing the walker keeps leftover input or gravity from moving the player away from
        // Spot, which every distance in these tests is measured from.
        Player.GetComponent<FPSWalkerEnhanced>().SetIsPaused(true);
        Player.transform.position = Spot;
        Player.transform.rotation = Quaternion.identity;
        // One frame lets the new position and rotation take effect before anything is spawned or
        // fired.
        Host.Frame();
    }

    /// <summary>An enemy set down by the cheat spawner, the given distance in front of the player.</summary>
    static Health Spawn(string enemy, float distance)
    {
        var spawner = new GameObject("Spawner").AddComponent<Cheat_EntitySpawner>();
        spawner.entities = new[] { Resources.Load<Transform>("Enemies/" + enemy) };
        // The spawner sits two units below Spot at the given distance along +z, straight in the
        // player's line of sight.
        spawner.transform.position = Spot + new Vector3(0, -2, distance);
        spawner.SpawnEntity(0);
        Host.Frame();
        // The floor already has its own enemies, so the spawned one is picked as the enemy nearest
        // the requested point rather than the last one found.
        GameObject spawned = GameObject.FindGameObjectsWithTag("Enemy").OrderBy(e => Vector3.Distance(e.transform.position, Spot + new Vector3(0, 0, distance))).First();
        // Both AI parts are paused so the target neither moves out of the shot nor fires back and
        // changes the player's health.
        spawned.GetComponent<AI_Movement>().SetIsPaused(true);
        spawned.GetComponent<AI_Shoot>().SetIsPaused(true);
        return spawned.GetComponent<Health>();
    }

    /// <summary>
    /// The trigger is held for exactly one frame, so a single shot is fired; the half second
    /// afterwards lets hits, damage numbers and sounds settle.
    /// </summary>
    static void Fire()
    {
        Input.Set("Fire1", true);
        Host.Frame();
        Input.Set("Fire1", false);
        Host.Run(0.5f);
    }

    /// <summary>
    /// Takes the last of all SpriteText objects found, which is only the newest number when the
    /// lookup returns them in that order.
    /// </summary>
    static string LastDamageNumber => Object.FindObjectsOfType(typeof(SpriteText)).Cast<SpriteText>().Last().Text;

    [Fact]
    public void G4_EachKindOfWeaponHurtsWhatItHits()
    {
        Arena();
        Health near = Spawn("Grunt", 4);
        Fire();
        // One hit of 10 leaves the Grunt at 20 of its 30, and the magazine drops from 60 to 59.
        Assert.Equal(20, near.currentHealth, 3);
        Assert.Equal("10", LastDamageNumber);
        Assert.Equal(59, Player.GetComponent<WeaponManager>().GetCurrWeaponAmmo());
        Object.Destroy(near.gameObject);

        Health far = Spawn("Grunt", 20);
        Fire();
        // The far Grunt at 20 units gets less than the full 10, and the expected value works out
        // to 30 - 10 × 0.8944 = 21.056.
        Assert.Equal(30 - 10 * (1 - 9.5f / 90), far.currentHealth, 3);
        Object.Destroy(far.gameObject);

        var weapons = Player.GetComponent<WeaponManager>();
        // Each pair is a weapon and the health the Guard should have left after one use of it.
        foreach (var (weapon, left) in new[] { ("Shotgun", 0f), ("Crowbar", 45f), ("RocketLauncher", 20f) })
        {
            weapons.SetCurrWeapon(weapon);
            // The Crowbar's target is placed at 1.5 units, close enough for a melee hit, and the
            // others at 4.
            Health target = Spawn("Guard", weapon == "Crowbar" ? 1.5f : 4);
            if (weapon == "RocketLauncher") // in the air, beyond the blast's reach from where the rocket starts
                target.transform.position = (Player.transform.position += Vector3.up * 100) + new Vector3(0, 0, 10);
            Fire();
            // The extra 1.5 seconds gives a rocket time to fly and explode before health is read.
            Host.Run(1.5f);
            Assert.Equal(left, target.currentHealth);
            Object.Destroy(target.gameObject);
        }
        Host.Frame(); // the Guard gone, a rocket at open sky
        Input.Set("Fire1", true);
        Host.Frame();
        Input.Set("Fire1", false);
        // Right after one frame the rocket should already exist as a Projectile in flight.
        Assert.NotNull(Object.FindObjectOfType(typeof(Projectile)));
        Assert.Empty(Debug.Errors);
    }

    static GameObject DropAtPlayer(string drop)
    {
        var d = (GameObject)Object.Instantiate(Resources.Load("Drops/" + drop), Player.transform.position, Quaternion.identity);
        Host.Run(0.1f);
        return d;
    }
    static string[] Events() => On<GUIController>("GUIControl").eventLog.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();

    [Fact]
    public void G5_PickupsSwitchingAndDropsThatBlinkOut()
    {
        // These saved choices set the starting weapon to Pistol and the alternate to Crowbar, so
        // one switch should swap them.
        PlayerPrefs.SetString("currWeapon", "Pistol");
        PlayerPrefs.SetString("altWeapon", "Crowbar");
        Arena();
        GUIController hud = On<GUIController>("GUIControl");
        var weapons = Player.GetComponent<WeaponManager>();
        Input.Set("SwitchWeapons", true); Host.Frame(); Input.Set("SwitchWeapons", false);
        Host.Run(0.5f);
        Assert.Equal("Crowbar", weapons.currWeaponAtt.wName);
        Assert.Equal("Pistol", weapons.altWeaponAtt.wName);
        Assert.Equal("Crowbar", hud.weaponNameText.text);
        Assert.Equal(Resources.Load<WeaponAttributes>("Weapons/Crowbar").hudIconImage, hud.weaponIcon.sprite);

        Health health = Player.GetComponent<Health>();
        health.Hit(40);
        DropAtPlayer("Health");
        // 100 - 40 = 60, and the Health drop adds 25 to reach 85, which the HUD and event log both
        // show.
        Assert.Equal(85, health.GetCurrentHealth());
        Assert.Equal("85", hud.healthText.text);
        Assert.Contains("+ 25 health", Events());

        DropAtPlayer("Creds");
        DropAtPlayer("Tech");
        Assert.Equal("20", hud.credsText.text);
        Assert.Equal("5", hud.techText.text);

        DropAtPlayer("Helmet");
        Assert.Equal("Helmet", Player.GetComponent<ArmorManager>().GetHeadArmor().name);
        DropAtPlayer("Visor");
        // Walking over a Visor while wearing a Helmet does not replace it; instead it opens the
        // item popup naming the new item.
        Assert.Equal("Helmet", Player.GetComponent<ArmorManager>().GetHeadArmor().name);
        Assert.True(hud.itemInfoPopup.gameObject.activeSelf);
        Assert.Equal("Visor", hud.newItemText.text);
        // Only the PickupWeapon press takes the Visor in place of the Helmet.
        Input.Set("PickupWeapon", true); Host.Frame(); Input.Set("PickupWeapon", false);
        Host.Run(0.1f);
        Assert.Equal("Visor", Player.GetComponent<ArmorManager>().GetHeadArmor().name);

        GameObject shotgun = DropAtPlayer("ShotgunPickup");
        Input.Set("PickupWeapon", true); Host.Frame(); Input.Set("PickupWeapon", false);
        Host.Run(0.2f);
        Assert.Equal("Shotgun", weapons.currWeaponAtt.wName);
        Assert.Equal("Shotgun", hud.weaponNameText.text);
        // Picking up the Shotgun swaps out the Crowbar, which was current after the earlier
        // switch, and leaves it on the floor as a pickup.
        Assert.NotNull(GameObject.Find("CrowbarPickup(Clone)"));

        // The Ammo drop is spawned 30 units away and the player moved back, so it is never
        // collected and is left to time out.
        Player.transform.position += new Vector3(0, 0, 30);
        GameObject left = DropAtPlayer("Ammo");
        Player.transform.position -= new Vector3(0, 0, 30);
        Host.Run(5.2f);
        // At 5.2 seconds the drop is blinking out: its sprite is hidden and its light is off, but
        // it still exists.
        Assert.True(left.GetComponentInChildren<PackedSprite>().IsHidden());
        Assert.False(left.GetComponentInChildren<Light>().enabled);
        Host.Run(0.3f);
        // Unity's bool conversion is false once the object has been destroyed, which the extra 0.3
        // seconds should bring about.
        Assert.False(left);
    }

    [Fact]
    public void G5_AnInteractableIsUsedWithinReach()
    {
        Arena();
        var console = new GameObject("Console");
        // At 1.5 units the console is within reach of the player's use prompt.
        console.transform.position = Spot + new Vector3(0, 0, 1.5f);
        console.AddComponent<BoxCollider>();
        console.AddComponent<AI_AudioController>();
        console.AddComponent<Health>().maxHealth = 10;
        console.AddComponent<OnDeath_Destroy>();
        console.AddComponent<Interactable>();
        Host.Run(0.2f);
        Assert.Contains("Press E to use", Events());
        Input.Set("PickupWeapon", true); Host.Frame(); Input.Set("PickupWeapon", false);
        Host.Run(0.2f);
        // Using it should destroy the console, so the reference compares as false.
        Assert.False(console);
    }

    [Fact]
    public void G6_AKillComboHealsAndDamageNumbersFloatAndComeBack()
    {
        // With a combo heal of 2 per kill, three kills should add 6 health.
        PlayerPrefs.SetInt("ComboKillHeal", 2);
        // With the modifier at 120, a pistol hit is expected to show 12.
        PlayerPrefs.SetFloat("DamageModifierPistol", 120);
        Arena();
        Health player = Player.GetComponent<Health>();
        player.Hit(30);
        Player.GetComponent<WeaponManager>().SetCurrWeapon("Shotgun");
        Health[] grunts = { Spawn("Grunt", 4), Spawn("Grunt", 6), Spawn("Grunt", 8) };
        foreach (Health grunt in grunts)
        {
            // Each Grunt is moved to the same spot 4 units ahead, so the shotgun blast lands on it
            // in turn.
            grunt.transform.position = Spot + new Vector3(0, 0, 4);
            Fire();
            Assert.Equal(0, grunt.currentHealth);
            // A dead Grunt has its collider turned off, so later shots pass through it.
            Assert.False(grunt.GetComponent<Collider>().enabled);
            Object.Destroy(grunt.gameObject);
        }
        Host.Run(1.5f);
        Assert.Equal("x3", On<GUIController>("GUIControl").comboCounterText.text);
        // 100 - 30 = 70, plus 3 kills × 2 gives 76.
        Assert.Equal(70 + 3 * 2, player.GetCurrentHealth());
        Assert.Contains("Combo heal +6", Events());

        Player.GetComponent<WeaponManager>().SetCurrWeapon("Pistol");
        Health guard = Spawn("Guard", 4);
        Fire();
        Transform number = Object.FindObjectsOfType(typeof(FloatingText)).Cast<FloatingText>().Single().transform;
        Assert.Equal("12", number.GetComponent<SpriteText>().Text);
        Assert.True(number.position.y > Spot.y, "the number floats up from the hit");
        // After 2.5 seconds the floating number is turned off but kept, not destroyed.
        Host.Run(2.5f);
        Assert.False(number.gameObject.activeSelf);
        Input.Set("Fire1", true); Host.Frame(); Input.Set("Fire1", false);
        // The next shot turns the same object back on, which the held reference proves.
        Assert.True(number.gameObject.activeSelf);
        Host.Run(0.6f);
        // Alpha above 0.5 after 0.6 seconds shows the fade restarted rather than carried on from
        // where it ended.
        Assert.True(number.GetComponent<SpriteText>().Color.a > 0.5f, "a reused number fades again from the start");
    }

    [Fact]
    public void G9_TheHudTheReticleTheCameraTheVoiceAndTheMusic()
    {
        PlayerPrefs.SetString("currWeapon", "Pistol");
        PlayerPrefs.SetString("altWeapon", "Shotgun");
        // The saved armour of 30 out of 50 should appear on the HUD as "30/" and "50".
        PlayerPrefs.SetFloat("maxArmor", 50);
        PlayerPrefs.SetFloat("currentArmor", 30);
        Arena();
        GUIController hud = On<GUIController>("GUIControl");
        Assert.Equal(new[] { "Pistol", "60/", "60", "30/", "50" }, new[] { hud.weaponNameText, hud.curAmmoText, hud.curAmmoMaxText, hud.armorText, hud.maxArmorText }.Select(t => t.text));
        WeaponAttributes pistol = Resources.Load<WeaponAttributes>("Weapons/Pistol");
        Assert.Equal("100", hud.healthText.text);
        Assert.Equal("100", hud.maxHealthText.text);
        Assert.Equal(pistol.reticleSprite, On<ReticleController>("GUIControl").reticle.sprite);
        Assert.Contains(FMOD_StudioSystem.Played, e => e.path == "event:/music/medical" && e.playing);
        Assert.Contains(FMOD_StudioSystem.Played, e => e.path == "event:/ambience/medical" && e.playing);
        Assert.Contains(FMOD_StudioSystem.Played, e => e.path == "event:/vo/molly_pop/start_bunker");

        Spawn("Guard", 4);
        Fire();
        Assert.Equal("59/", hud.curAmmoText.text);
        Assert.Equal("60", hud.curAmmoMaxText.text);
        Assert.Equal("pistol", hud.curWeaponIcon.GetCurAnim().name);

        Image overlay = On<Image>("ImpactDamageOverlay");
        // A 40-point hit with 30 armour: the armour takes 30 and health loses 10, giving 90 and
        // the "-10 Health" log line.
        Player.GetComponent<Hit_Manager>().SendHit(40, "Handgun", Player.transform.position, Spot + Vector3.forward, 0);
        Assert.Equal(1, overlay.color.a);
        Assert.Equal("90", hud.healthText.text);
        Assert.Contains("-10 Health", Events());
        Host.Run(0.4f);
        Assert.Contains(FMOD_StudioSystem.Played, e => e.path.StartsWith("event:/vo/molly_pop/hit_"));
        Assert.Contains(FMOD_StudioSystem.Played, e => e.path == "event:/player/hit");

        Player.GetComponent<WeaponManager>().SetCurrAmmo(0);
        // With an empty magazine, three shots should only log the out-of-ammo hint, and the
        // following assert checks that no weapon switch happens on its own.
        Fire(); Fire(); Fire();
        Assert.Contains("Out of ammo: switch weapons", Events());
        Assert.DoesNotContain(Events(), e => e.StartsWith("Switched to"));
    }

    [Fact]
    public void G4_APlayerHitByABarrelsExplosion()
    {
        Arena();
        Health grunt = Spawn("Grunt", 2);
        // The Grunt stands to the side of the barrel, away from the shot's direct line, so only
        // the explosion can reach it.
        grunt.transform.position = Spot + new Vector3(1.5f, 0, 2);
        // Left with 5 of 30 health, so the blast is enough to kill it.
        grunt.ChangeCurHealth(-25);
        var barrel = (GameObject)Object.Instantiate(Resources.Load("WorldObjects/Barrel"), Spot + new Vector3(0, 0.7f, 2), Quaternion.identity);
        Fire();
        Assert.Equal(0, grunt.currentHealth);
        Assert.StartsWith("exDeath", grunt.GetComponentInChildren<PackedSprite>().GetCurAnim().name);
        // The player, two units from the barrel, is expected to end at 90, written as 100 - 20 ×
        // 0.5.
        Assert.Equal(100 - 20 * 0.5f, Player.GetComponent<Health>().currentHealth);
        Assert.Contains(FMOD_StudioSystem.Played, e => e.path == "event:/prop/barrel/explode");
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Assert.False(barrel.GetComponent<Collider>().enabled);
    }

    [Fact]
    public void G4_TheOldWeaponControllerShootsToo()
    {
        Arena();
        // The current weapon manager is disabled so that only the added controller responds to
        // Fire1.
        Player.GetComponent<WeaponManager>().enabled = false;
        var old = Player.AddComponent<WeaponController>();
        // Zero spread makes the pistol shot go straight down +z into the Grunt.
        old.pistolDamage = 4; old.pistolSpreadFactor = 0;
        old.bulletImpactFX = Resources.Load<Transform>("FX/Impact");
        old.tracer = Resources.Load<Transform>("FX/Tracer");
        Health grunt = Spawn("Grunt", 4);
        Fire();
        // 30 - 4 = 26, and one shot leaves 9 in the pistol.
        Assert.Equal(26, grunt.currentHealth);
        Assert.Equal(9, old.curPistolAmmo);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void G4_ArmourTakesHitsUntilItIsUsedUp()
    {
        Arena();
        Armor armor = Player.GetComponent<Armor>();
        // Armour is set straight on the component, skipping pickups.
        armor.currentArmor = 100;
        Health health = Player.GetComponent<Health>();
        health.Hit(30);
        // The 30-point hit comes entirely off the armour, leaving health untouched.
        Assert.Equal(70, armor.currentArmor);
        Assert.Equal(100, health.currentHealth);
        Assert.Equal("70/", On<GUIController>("GUIControl").armorText.text);
        health.Hit(80);
        Assert.Equal(0, armor.currentArmor);
        // The 80-point hit uses up the remaining 70 armour and the other 10 comes off health: 100
        // - 10 = 90.
        Assert.Equal(90, health.currentHealth);
    }
}
