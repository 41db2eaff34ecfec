/*
 * Builds the prefabs a raid uses (world chunks, effects, props, GUI pieces, projectiles, drops,
 * doors, the player, the exit, enemies, chests and the old station upgrades), each through
 * Host.Prefab under a Resources path. Content.Register calls it after building the menu-side
 * content, and Weapon relies on that: it loads the WeaponAttributes Content made and adds shot
 * values to that same prefab. Register builds the pieces that others refer to first, because later
 * builders fetch them with Resources.Load by path. Three helpers do the shared work: Box adds a
 * collider, Sprite adds a child with animations, and PlacedOn attaches placement rules.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static BunkerPunks.Start.Build;

namespace BunkerPunks.Start
{
    /// <summary>The content of the raids: the chunk and room the floor is built from, the player and the exit, enemies, chests,
    /// objects, decorations, doors, lights, drops, projectiles, decals and the HUD's pieces. Plain shapes, blank art.</summary>
    public static class GameplayContent
    {
        /// <summary>
        /// Same helper as Content's: hands back the built object's Transform.
        /// </summary>
        static Transform Prefab(string path, Action<GameObject> build) => Host.Prefab(path, build).transform;
        /// <summary>
        /// Adds a child named Sprite with a PackedSprite holding one four-frame UVAnimation per
        /// name. For example, an enemy's twelve names give twelve animations.
        /// </summary>
        static PackedSprite Sprite(GameObject go, params string[] anims)
        {
            var s = Go("Sprite", go.transform).AddComponent<PackedSprite>();
            foreach (string a in anims) s.animations.Add(new UVAnimation { name = a, frameCount = 4 });
            return s;
        }
        /// <summary>
        /// Adds a BoxCollider of the given size, optionally as a trigger, and returns the first
        /// component of type T. Every caller passes BoxCollider and ignores the result.
        /// </summary>
        static T Box<T>(GameObject go, Vector3 size, bool trigger = false) where T : Component
        {
            var box = go.AddComponent<BoxCollider>();
            box.size = size; box.isTrigger = trigger;
            return go.GetComponent<T>();
        }

        public static void Register()
        {
            // Register makes referenced pieces first: FX/Explosion comes before the barrel that
            // loads it, and FX/Impact, FX/Tracer and Decals/Decal come before Weapons and Enemies.
            Prefab("World/Chunk", go => { go.AddComponent<MeshFilter>(); go.AddComponent<MeshRenderer>(); go.AddComponent<MeshCollider>(); go.AddComponent<Chunk>(); });
            Prefab("World/Room", go => go.AddComponent<Room_Attributes>());
            Prefab("Decals/Decal", go => go.AddComponent<SpriteRenderer>());
            Prefab("FX/Impact", go => go.AddComponent<ParticleSystem>().playOnAwake = true);
            // Tracers carry a lifeSpan of 0.1 seconds.
            Prefab("FX/Tracer", go => { go.AddComponent<LineRenderer>(); go.AddComponent<DestroyAfterTime>().lifeSpan = 0.1f; });
            Prefab("FX/Shadow", go => go.AddComponent<SpriteRenderer>());
            Prefab("FX/Explosion", go => { go.AddComponent<ParticleSystem>(); go.AddComponent<CamShakeOnExplode>(); go.AddComponent<ParticleSystemAutoDestroy>(); });
            Prefab("WorldObjects/Barrel", go =>
            {
                Box<BoxCollider>(go, new Vector3(1, 1, 1));
                // Barrels have 5 health and explode on death for 20 damage within range 4. Crates
                // have 20 health and use OnDeath_Destroy instead.
                go.Add<Health>(h => h.maxHealth = h.currentHealth = 5);
                go.AddComponent<Hit_Manager>(); go.AddComponent<AI_AudioController>(); go.AddComponent<OnDeath_DestroyCollider>();
                go.Add<ExplodeOnDeath>(e => { e.explosion = Resources.Load<Transform>("FX/Explosion"); e.damage = 20; e.AOERange = 4; e.soundDeath = "event:/prop/barrel/explode"; });
                PlacedOn(go, AI_PlacementVars.LevelTypes.All);
            });
            Prefab("GUI/DamageText", go => { go.AddComponent<SpriteText>(); go.AddComponent<FloatingText>(); go.AddComponent<PausableObject>(); });
            Prefab("GUI/EventText", go => { go.AddComponent<Text>(); go.AddComponent<EventText>().alertColor = Color.red; });
            Prefab("GUI/LoadingScene", go => go.Add<LoadingScene>(l => { l.loadingSprite = Art("Loading"); l.loadingString = "Descending into the bunker..."; }));
            Prefab("Lights/PointLight", go => go.AddComponent<Light>());
            Prefab("Lights/Light_Potlight", go => { go.AddComponent<Light>(); go.AddComponent<LightFlicker>(); go.AddComponent<PausableObject>(); });
            Prefab("Ceiling Banners/Banner", go => go.AddComponent<SpriteRenderer>());
            Prefab("WallDecorations/Poster", go => { go.AddComponent<SpriteRenderer>(); go.Add<DecorationObject>(d => d.spriteDimensions = new Vector2(1, 1)); PlacedOn(go, AI_PlacementVars.LevelTypes.All); });
            Prefab("WorldObjects/Crate", go =>
            {
                Box<BoxCollider>(go, new Vector3(1, 1, 1));
                go.Add<Health>(h => h.maxHealth = h.currentHealth = 20);
                go.AddComponent<Hit_Manager>(); go.AddComponent<AI_AudioController>(); go.AddComponent<OnDeath_Destroy>();
                PlacedOn(go, AI_PlacementVars.LevelTypes.All);
            });
            // These calls run in this order because each loads earlier paths. Weapons uses
            // Projectiles/Rocket, Player uses Weapons/Pistol, Enemies use Projectiles/EnemyShot
            // and the drops, and Chests use Drops/Tech and Drops/Creds.
            Projectiles();
            Drops();
            Weapons();
            Doors();
            Player();
            Enemies();
            Chests();
            Upgrades();
        }

        /// <summary>The old upgrade station's upgrades.</summary>
        static void Upgrades()
        {
            // Both attribute slots get the same effect value, and aC_2 stays _none when no second
            // change is given. The description joins the enum name and the effect, so the first
            // one reads "ChangeMaxHealth 25", and spriteName lowercases the name.
            void Up(string name, Upgrade.AttributeChanged change, float effect, Upgrade.AttributeChanged change2 = Upgrade.AttributeChanged._none) =>
                Prefab("Upgrades/" + name, go => go.Add<Upgrade>(u => { u.uName = name; u.spriteName = name.ToLower(); u.description = change + " " + effect; u.aC_1 = change; u.change1_effect = effect; u.aC_2 = change2; u.change2_effect = effect; }));
            Up("IncreaseMaxHealth", Upgrade.AttributeChanged.ChangeMaxHealth, 25);
            Up("MaxStats", Upgrade.AttributeChanged.MaxEverything, 1);
            Up("PistolTraining", Upgrade.AttributeChanged.ChangeDamageModifierPistol, 20);
            Up("RifleTraining", Upgrade.AttributeChanged.ChangeDamageModifierRifle, 20);
            Up("Demolitions", Upgrade.AttributeChanged.ChangeDamageModifierExplosive, 20);
            Up("Sprinter", Upgrade.AttributeChanged.ChangeSpeedModifier, 0.2f);
        }

        /// <summary>
        /// Places an object on one level type for levels minLevel to maxLevel, 0 to 10 by default.
        /// bossOnLevels starts as an empty array rather than null; Enemy replaces it for bosses.
        /// </summary>
        static AI_PlacementVars PlacedOn(GameObject go, AI_PlacementVars.LevelTypes type, int minLevel = 0, int maxLevel = 10) =>
            go.Add<AI_PlacementVars>(p => { p.appearsOnLevel = new[] { type }; p.minLevel = minLevel; p.maxLevel = maxLevel; p.bossOnLevels = new int[0]; });

        static void Projectiles()
        {
            // The two projectiles differ only through their name: Rocket does 40 damage with area
            // effect, while EnemyShot does 8 without it. Both keep AOERange 3, a 5-second lifeSpan
            // and a launch force of 400. Their impact sounds are event:/weapons/rocket/impact and
            // event:/weapons/enemyshot/impact.
            foreach (string name in new[] { "Rocket", "EnemyShot" })
                Prefab("Projectiles/" + name, go =>
                {
                    go.AddComponent<Rigidbody>().useGravity = false;
                    go.AddComponent<SphereCollider>().radius = 0.2f;
                    go.AddComponent<AI_AudioController>();
                    go.AddComponent<PausableObject>();
                    go.Add<Projectile>(p =>
                    {
                        p.launchForce = 400; p.damage = name == "Rocket" ? 40 : 8; p.lifeSpan = 5;
                        p.soundImpact = "event:/weapons/" + name.ToLower() + "/impact";
                        p.doesAOE = name == "Rocket"; p.AOERange = 3;
                    });
                });
        }

        static void Drops()
        {
            // Pickup sound ids lowercase the name and swap spaces for underscores, so "Red
            // Keycard" gives event:/pickups/red_keycard.
            MakeDrop("Drops/Health", global::Drop.PType.Health, 25, "Health");
            MakeDrop("Drops/Ammo", global::Drop.PType.Ammo, 1, "Ammo");
            MakeDrop("Drops/Creds", global::Drop.PType.Creds, 20, "Creds");
            MakeDrop("Drops/Tech", global::Drop.PType.Tech, 5, "Tech");
            MakeDrop("Drops/RedKeycard", global::Drop.PType.Item, 1, "Red Keycard");
            // Armor drops load the Armor prefabs Content built, so Content's Armor must have run
            // before this.
            foreach (string armor in new[] { "Helmet", "Gloves", "Vest", "Boots", "Visor" })
                MakeDrop("Drops/" + armor, global::Drop.PType.Armor, 1, armor, Resources.Load<Transform>("Armor/" + armor));
        }
        /// <summary>
        /// Each drop is a 0.6-unit trigger box with an idle sprite, a child light named Glow and an
        /// empty dropWeightByLevel array. It returns the Transform so Weapon can keep it as the
        /// pickup.
        /// </summary>
        static Transform MakeDrop(string path, global::Drop.PType type, float value, string name, Transform item = null) => Prefab(path, go =>
        {
            Box<BoxCollider>(go, new Vector3(0.6f, 0.6f, 0.6f), true);
            go.AddComponent<AI_AudioController>();
            Sprite(go, "idle");
            go.Add<global::Drop>(d => { d.pType = type; d.pickupValue = value; d.pickupName = name; d.itemPrefab = item; d.pickupSoundFX = "event:/pickups/" + name.ToLower().Replace(' ', '_'); d.dropWeightByLevel = new int[0]; });
            Go("Glow", go.transform).AddComponent<Light>();
            go.AddComponent<Drop_Flicker>();
            go.AddComponent<PausableObject>();
        });

        /// <summary>The weapons' gameplay values: each kind of shot (raycast, spread, projectile, melee).</summary>
        static void Weapons()
        {
            // Pistol and Shotgun already exist from Content's Weapons. RocketLauncher and Crowbar
            // are built here through Content.Weapon just before Weapon loads them.
            Weapon("Pistol", WeaponAttributes.ShotType.Raycast, WeaponAttributes.ShotAction.Single, null);
            Weapon("Shotgun", WeaponAttributes.ShotType.Spread, WeaponAttributes.ShotAction.Single, null);
            Content.Weapon("RocketLauncher", WeaponAttributes.DamageType.Explosive, false, 40, 8);
            Weapon("RocketLauncher", WeaponAttributes.ShotType.Projectile, WeaponAttributes.ShotAction.Single, Resources.Load<Transform>("Projectiles/Rocket"));
            Content.Weapon("Crowbar", WeaponAttributes.DamageType.Melee, true, 15, 0);
            Weapon("Crowbar", WeaponAttributes.ShotType.Melee, WeaponAttributes.ShotAction.Single, null);
        }
        /// <summary>
        /// Loads an existing weapon prefab's WeaponAttributes and fills its shot fields in place,
        /// so the name must already have been built by Content.Weapon.
        /// </summary>
        static void Weapon(string name, WeaponAttributes.ShotType shot, WeaponAttributes.ShotAction action, Transform projectile)
        {
            WeaponAttributes w = Resources.Load<WeaponAttributes>("Weapons/" + name);
            w.shotType = shot; w.shotAction = action; w.projectilePrefab = projectile; w.shotSpawnPoint = new Vector3(0.5f, 0.4f, 1);
            // Spread weapons fire 6 shots with spread 0.08; all others fire one with no spread.
            // Melee reaches 2 units and the rest 100. minDamage is half of damage: Pistol 5,
            // Shotgun 12.5, RocketLauncher 20, Crowbar 7.5.
            w.shotCount = shot == WeaponAttributes.ShotType.Spread ? 6 : 1; w.spread = shot == WeaponAttributes.ShotType.Spread ? 0.08f : 0;
            w.maxRange = shot == WeaponAttributes.ShotType.Melee ? 2 : 100; w.maxDamageRange = 10; w.minDamage = w.damage / 2;
            w.animationName = name.ToLower(); w.animationSpriteSheet = "weaponSprite1";
            w.shotImpactFX = Resources.Load<Transform>("FX/Impact"); w.tracer = Resources.Load<Transform>("FX/Tracer");
            w.switchSound = "event:/weapons/switch"; w.outOfAmmoSound = "event:/weapons/empty";
            // All five surface-hit sounds share one id.
            w.soundHitWood = w.soundHitCeramic = w.soundHitThinSteel = w.soundHitThickSteel = w.soundHitMeat = "event:/weapons/hit";
            // Each weapon gets two pickups. Drops/<name>Pickup is a full drop with sprite and
            // light, kept as pickupPrefab. WeaponPickups/PickupWeapon<name> is a bare Drop that
            // only points at the weapon.
            w.pickupPrefab = MakeDrop("Drops/" + name + "Pickup", global::Drop.PType.Weapon, 1, name, w.transform);
            Host.Prefab("WeaponPickups/PickupWeapon" + name, go => go.AddComponent<global::Drop>().itemPrefab = w.transform);
        }

        static void Doors()
        {
            // Door_2 and Door_3 differ only in trigger width, 2 or 3, and are both 3 high and 2
            // deep. The part that moves is a child named Panel.
            foreach (int width in new[] { 2, 3 })
                Prefab("Doors/Door_" + width, go =>
                {
                    Box<BoxCollider>(go, new Vector3(width, 3, 2), true);
                    go.AddComponent<AI_AudioController>();
                    go.Add<DoorControl>(d => { d.doorContainer = Go("Panel", go.transform).transform; d.soundOpen = "event:/doors/open"; d.soundClose = "event:/doors/close"; });
                    go.AddComponent<PausableObject>();
                });
            Prefab("Doors/ElevatorDoor", go =>
            {
                // Tagged DoorElevator, and it uses DoorControlElevator rather than DoorControl.
                go.tag = "DoorElevator";
                Box<BoxCollider>(go, new Vector3(3, 3, 3), true);
                go.AddComponent<AI_AudioController>();
                go.Add<DoorControlElevator>(d =>
                {
                    d.leftSide = Go("Left", go.transform).transform; d.rightSide = Go("Right", go.transform).transform; d.top = Go("Top", go.transform).transform;
                    // Two halves, each 1.5 wide and centred at -0.75 and +0.75, together span 3
                    // units, the width of the trigger. The chained assignment gives both colliders
                    // the same size.
                    d.leftSide.localPosition = new Vector3(-0.75f, 0, 0); d.rightSide.localPosition = new Vector3(0.75f, 0, 0);
                    d.leftSide.gameObject.AddComponent<BoxCollider>().size = d.rightSide.gameObject.AddComponent<BoxCollider>().size = new Vector3(1.5f, 3, 0.2f);
                    // The front sprite sits on Top and the back sprite on Left, each with locked
                    // and unlocked animations.
                    d.spriteFront = Sprite(d.top.gameObject, "locked", "unlocked"); d.spriteBack = Sprite(d.leftSide.gameObject, "locked", "unlocked");
                    d.soundOpen = "event:/doors/elevator_open"; d.soundClose = "event:/doors/elevator_close"; d.soundUnlocked = "event:/doors/unlocked"; d.soundFirstOpen = "event:/doors/first_open";
                });
                go.AddComponent<PausableObject>();
            });
        }

        static void Player()
        {
            Prefab("Player/Player", go =>
            {
                // The root is tagged Player and has a child camera tagged MainCamera. The camera
                // sits 0.7 above the controller's centre, inside its 1.8 height.
                go.tag = "Player";
                go.Add<CharacterController>(c => { c.radius = 0.4f; c.height = 1.8f; });
                GameObject cam = Go("Main Camera", go.transform);
                cam.tag = "MainCamera";
                cam.AddComponent<Camera>();
                cam.transform.localPosition = new Vector3(0, 0.7f, 0);
                go.AddComponent<PlayerAudioController>();
                go.AddComponent<CharacterVoiceController>();
                go.Add<Health>(h => { h.maxHealth = h.currentHealth = 100; h.soundHit = "event:/player/hit"; });
                // Armor starts at 0 of 100, while health starts full at 100.
                go.Add<Armor>(a => { a.maxArmor = 100; a.currentArmor = 0; });
                go.AddComponent<Hit_Manager>();
                go.AddComponent<PlayerCheatController>();
                go.AddComponent<ArmorManager>();
                go.AddComponent<PlayerInventory>();
                go.Add<ComboManager>(c => { c.smallComboSoundID = "event:/combo/small"; c.medComboSoundID = "event:/combo/medium"; c.largeComboSoundID = "event:/combo/large"; });
                go.AddComponent<CameraEffects>();
                // Starts with the pistol, which Weapons has already given its shot fields, and
                // with melee allowed.
                go.Add<WeaponManager>(w => { w.currWeaponPrefab = Resources.Load<Transform>("Weapons/Pistol"); w.canMelee = true; });
                go.AddComponent<FPSWalkerEnhanced>();
                go.AddComponent<PlayerDeath>();
                go.AddComponent<PlayerManager>();
                go.AddComponent<PausableObject>();
            });
            Prefab("Player/EndPoint", go =>
            {
                Box<BoxCollider>(go, new Vector3(1, 1, 1));
                go.AddComponent<AI_AudioController>();
                // The exit leads to GameplayScene.Name as the next level and BunkerScene.Name as
                // the sim screen, with a rangeToPlayer of 3. Its button sprite has a single
                // animation, On.
                go.Add<EndPoint>(e => { e.nextLevelName = GameplayScene.Name; e.simScreenName = BunkerScene.Name; e.rangeToPlayer = 3; e.buttonSprite = Sprite(go, "On"); });
                go.AddComponent<Switch>();
                go.AddComponent<Hit_Manager>();
            });
        }

        static void Enemies()
        {
            // Rank and health rise together: Grunt is 1 and 30, Guard 2 and 60, and Warden 3 and
            // 200. Warden is the only boss.
            Enemy("Grunt", false, 1, 30);
            Enemy("Guard", false, 2, 60);
            Enemy("Warden", true, 3, 200);
        }
        static void Enemy(string name, bool boss, int rank, float health) => Prefab("Enemies/" + name, go =>
        {
            go.tag = "Enemy";
            go.AddComponent<CharacterController>();
            Sprite(go, "walk", "shoot", "melee", "hit", "flash", "dash", "death1", "death2", "death3", "exDeath1", "exDeath2", "exDeath3");
            go.AddComponent<AI_AudioController>();
            go.Add<Health>(h => { h.maxHealth = h.currentHealth = health; h.soundHit = "event:/enemy/hit"; });
            go.AddComponent<Hit_Manager>();
            // Only bosses get bullet protection, 0.5; all others get 0.
            go.Add<AI_Armor_Manager>(a => a.bulletProtection = boss ? 0.5f : 0);
            go.AddComponent<AI_Movement>();
            go.AddComponent<AI_SpriteController>();
            go.AddComponent<AI_Look>();
            go.Add<AI_Shoot>(s => s.projectilePrefab = Resources.Load<Transform>("Projectiles/EnemyShot"));
            go.Add<AI_SplatterOnHitController>(s => s.splatter = Resources.Load<Transform>("Decals/Decal"));
            // Every enemy carries a red keycard as its initial drop, plus health, ammo and creds
            // drops, all loaded from Drops.
            go.Add<AI_DropManager>(d => { d.initialDrop = Resources.Load<Transform>("Drops/RedKeycard"); d.drops = new[] { Resources.Load<Transform>("Drops/Health"), Resources.Load<Transform>("Drops/Ammo"), Resources.Load<Transform>("Drops/Creds") }; });
            go.AddComponent<AI_SendCombo>();
            go.AddComponent<AI_UnlockExitOnDeath>();
            go.AddComponent<OnDeath_DestroyCollider>();
            go.AddComponent<PausableObject>();
            // Non-bosses may be placed in the first room; bosses may not. Bosses are listed as
            // boss on levels 1 to 7, while the others keep PlacedOn's empty list.
            var placement = PlacedOn(go, AI_PlacementVars.LevelTypes.All);
            placement.difRanking = rank; placement.isBoss = boss; placement.placeInFirstRoom = !boss;
            if (boss) placement.bossOnLevels = new[] { 1, 2, 3, 4, 5, 6, 7 };
        });

        static void Chests()
        {
            // Eight chests, Chest_1 to Chest_8, are built the same way; level only changes the
            // path. Each has 10 health and a dropChance of 100 over the Tech and Creds drops.
            for (int level = 1; level <= 8; level++)
                Prefab("Chests/Chest_" + level, go =>
                {
                    Box<BoxCollider>(go, new Vector3(1, 1, 1));
                    go.Add<Health>(h => h.maxHealth = h.currentHealth = 10);
                    go.AddComponent<Hit_Manager>(); go.AddComponent<AI_AudioController>();
                    go.Add<AI_DropManager>(d => { d.dropChance = 100; d.drops = new[] { Resources.Load<Transform>("Drops/Tech"), Resources.Load<Transform>("Drops/Creds") }; });
                    go.AddComponent<OnDeath_Destroy>();
                });
        }
    }
}
