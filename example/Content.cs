/*
 * Builds the game's catalogue of prefabs (weapons, armor, rooms with their upgrades, characters,
 * level types, the world map, merchants and city buildings), each through Host.Prefab under the
 * path the scripts later pass to Resources.Load. Each builder adds one component through Build.Add
 * and fills its fields in the setter, using blank sprites from Build.Art and FMOD ids written as
 * "event:/..." strings. Later builders refer to earlier entries by loading their paths, so the
 * call order in Register matters. GameplayContent then runs last: it edits the weapons built here
 * and turns the Armor entries into drops.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static BunkerPunks.Start.Build;

namespace BunkerPunks.Start
{
    /// <summary>The game's content that the scripts load from Resources, in its plainest form: a few entries of each kind, blank art.</summary>
    public static class Content
    {
        /// <summary>
        /// Order is dependency order. Weapons comes before Characters, because each punk's default
        /// weapon is Weapons/Pistol. Armor, Rooms and Characters come before Merchants, whose stock
        /// is loaded by path. LevelTypes comes before Maps.
        /// </summary>
        public static void Register()
        {
            Weapons();
            Armor();
            Rooms();
            Characters();
            LevelTypes();
            Maps();
            Merchants();
            Buildings();
            // The fade layer is only an Image and has no builder of its own.
            Host.Prefab("GUI/FadeToBlackLayer", go => go.AddComponent<Image>());
            // Runs last because it reloads Weapons/Pistol and Weapons/Shotgun to add their shot
            // values, and builds armor drops from the Armor/ entries.
            GameplayContent.Register();
        }

        /// <summary>
        /// Hands back the built object's Transform, so room upgrades and weapons can be passed on
        /// as references.
        /// </summary>
        static Transform Prefab(string path, Action<GameObject> build) => Host.Prefab(path, build).transform;

        static void Weapons()
        {
            Weapon("Pistol", WeaponAttributes.DamageType.Handgun, true, 10, 60);
            Weapon("Shotgun", WeaponAttributes.DamageType.Shotgun, false, 25, 24);
        }
        /// <summary>
        /// Fills the WeaponAttributes fields shown here; GameplayContent later adds shot type,
        /// range and pickups to the same prefab, so a weapon it configures must exist here first.
        /// Ammo pickups give a quarter of maxAmmo by integer division: Pistol 60 gives 15, Shotgun
        /// 24 gives 6, and a maxAmmo of 0 gives 0.
        /// </summary>
        public static Transform Weapon(string name, WeaponAttributes.DamageType type, bool unlocked, float damage, int maxAmmo) => Prefab("Weapons/" + name, go => go.Add<WeaponAttributes>(w =>
        {
            // Display name and prefab name are both the path name; the description lowercases it,
            // so "Pistol" gives "A pistol.".
            w.wName = name; w.thisPrefabName = name; w.description = "A " + name.ToLower() + ".";
            w.damageType = type; w.isUnlockedOnNewGame = unlocked; w.damage = damage;
            w.currAmmo = w.maxAmmo = maxAmmo; w.pickupAmmo = maxAmmo / 4; w.unlockCost = 150;
            w.hudIconImage = Art(name + "Hud"); w.equipIconImage = Art(name + "Equip"); w.storeIcon = Art(name + "Store"); w.reticleSprite = Art(name + "Reticle");
            // The sound id follows the lowercased name: Shotgun gives
            // event:/weapons/shotgun/shoot.
            w.shootSound = "event:/weapons/" + name.ToLower() + "/shoot";
        }));

        static void Armor()
        {
            // Visor is changed after building, which is why Armor returns the component rather
            // than the Transform.
            Armor("Helmet", ArmorAttributes.ArmorBodyPart.Head, 10, ArmorAttributes.Perk.None, 0);
            Armor("Gloves", ArmorAttributes.ArmorBodyPart.Hand, 5, ArmorAttributes.Perk.Handgun, 10);
            Armor("Vest", ArmorAttributes.ArmorBodyPart.Torso, 20, ArmorAttributes.Perk.None, 0);
            Armor("Boots", ArmorAttributes.ArmorBodyPart.Foot, 5, ArmorAttributes.Perk.Speed, 1);
            Armor("Visor", ArmorAttributes.ArmorBodyPart.Head, 15, ArmorAttributes.Perk.Rifle, 5).isUnlockedOnNewGame = false;
        }
        /// <summary>
        /// The body part's enum name goes into the description lowercased, so Torso gives "Worn on
        /// the torso.". Each piece has one perk, and Helmet and Vest pass None with a modifier of
        /// 0.
        /// </summary>
        static ArmorAttributes Armor(string name, ArmorAttributes.ArmorBodyPart part, float protection, ArmorAttributes.Perk perk, float perkValue) => Prefab("Armor/" + name, go => go.Add<ArmorAttributes>(a =>
        {
            a.armorName = name; a.description = "Worn on the " + part.ToString().ToLower() + ".";
            a.armorBodyPart = part; a.ballisticProtection = protection; a.perk1 = perk; a.perk1Modifier = perkValue;
            a.hudIconImage = Art(name + "Hud"); a.storeIcon = Art(name + "Store");
        })).GetComponent<ArmorAttributes>();

        /// <summary>
        /// Builds a room upgrade with a three-entry costCreds array and, on the same object, a
        /// SimModifiers with three modifier values. Its descriptions carry the modifier's enum
        /// name, so Speed gives "Speed +#Value1" and "Speed maxed". Only Bunks passes addsRoom.
        /// </summary>
        static Transform Upgrade(string name, SimModifiers.ModifierType mod, bool unlocked, bool addsRoom = false) => Prefab("Sim/RoomUpgrades/" + name, go =>
        {
            go.Add<RoomUpgradeAttributes>(u =>
            {
                u.UpgradeName = name; u.UpgradeDescription = mod + " +#Value1"; u.completedUpgradeDescription = mod + " maxed";
                u.costCreds = new[] { 100, 200, 300 }; u.unlockedOnNewGame = unlocked; u.unlockCost = 100; u.increaseBunkerRooms = addsRoom;
                u.buildUpgradeSoundID = "event:/ui/bunker/build_upgrade"; u.cannotBuildUpgradeSoundID = "event:/ui/bunker/cannot_build";
                u.upgradeIcon = Art(name + "Icon"); u.UpgradeImage = Art(name + "Image"); u.metaUpgradeDescription = name;
            });
            go.Add<SimModifiers>(m => { m.modifierType1 = mod; m.modifiers1 = new[] { 1, 2, 3 }; });
        });

        static void Rooms()
        {
            // Each Upgrade call runs while the room's arguments are evaluated, so an upgrade's
            // prefab exists before the room that lists it. Gym is the one room with two upgrades.
            Room("Quarters", RoomAttributes.RoomType.Quarters, true, SimModifiers.ModifierType.MaxHealth, Upgrade("Bunks", SimModifiers.ModifierType.MaxHealth, true, true));
            Room("Gym", RoomAttributes.RoomType.Gym, true, SimModifiers.ModifierType.Speed, Upgrade("Weights", SimModifiers.ModifierType.Speed, true), Upgrade("Treadmill", SimModifiers.ModifierType.Speed, false));
            Room("FiringRange", RoomAttributes.RoomType.FiringRange, true, SimModifiers.ModifierType.WeaponBonusPistol, Upgrade("Targets", SimModifiers.ModifierType.WeaponBonusPistol, true));
            Room("Infirmary", RoomAttributes.RoomType.Infirmary, true, SimModifiers.ModifierType.MaxHealth, Upgrade("Medbay", SimModifiers.ModifierType.MaxHealth, true));
            Room("Lab", RoomAttributes.RoomType.Lab, false, SimModifiers.ModifierType.LootBonusTech, Upgrade("Scanner", SimModifiers.ModifierType.LootBonusTech, true));
            // These two upgrades belong to no room's list and carry ModifierType.None.
            Upgrade("NotImplementedUpgradePrefab", SimModifiers.ModifierType.None, false);
            Upgrade("LockedUpgradePrefab", SimModifiers.ModifierType.None, false);
        }
        /// <summary>
        /// Builds a room in this order: RoomAttributes with a child Image for the room art, then a
        /// child Image named Icon, then SimModifiers with a single value and MetaModifiers.
        /// roomIcon is assigned after Add has returned, through GetComponent, because the Icon
        /// child is only made after the setter has run.
        /// </summary>
        static void Room(string name, RoomAttributes.RoomType type, bool unlocked, SimModifiers.ModifierType mod, params Transform[] upgrades) => Prefab("Sim/RoomTypes/" + name, go =>
        {
            go.Add<RoomAttributes>(r =>
            {
                r.roomType = type; r.unlockedOnNewGame = unlocked; r.costCreds = 200; r.unlockCost = 300;
                r.description = "The " + name.ToLower() + "."; r.metaDescription = name;
                r.buildRoomSoundID = "event:/ui/bunker/build_room"; r.cannotBuildRoomSoundID = "event:/ui/bunker/cannot_build";
                r.upgrades = upgrades;
                r.roomImage = Img("Image", go.transform); r.roomImage.sprite = Art(name + "Room");
            });
            Image icon = Img("Icon", go.transform);
            icon.sprite = Art(name + "Icon");
            go.GetComponent<RoomAttributes>().roomIcon = icon;
            go.Add<SimModifiers>(m => { m.modifierType1 = mod; m.modifiers1 = new[] { 1 }; });
            // Only the Lab raises the starting population; every other room gets false.
            go.Add<MetaModifiers>(m => m.increasesStartingPopulationBy1 = type == RoomAttributes.RoomType.Lab);
        });

        static void Characters()
        {
            // Each setter runs after Punk's shared defaults, so its speed and weapon modifier are
            // set on top of them. Ace is the one character locked on a new game.
            Punk("Rex", true, p => { p.pistolModifier = 10; p.speed = 13; });
            Punk("Vera", true, p => { p.rifleModifier = 10; p.speed = 14; });
            Punk("Moss", true, p => { p.shotgunModifier = 10; p.speed = 12; });
            Punk("Nova", true, p => { p.meleeModifier = 10; p.speed = 13; });
            Punk("Ace", false, p => { p.explosiveModifier = 10; p.speed = 15; });
        }
        static void Punk(string name, bool unlocked, Action<CharacterStats> set) => Prefab("Characters/" + name, go => go.Add<CharacterStats>(p =>
        {
            p.characterName = name; p.unlockedOnNewGame = unlocked; p.portrait = Art(name + "Portrait");
            p.maxHealth = p.curHealth = 100; p.unlockCost = 250; p.description = name + " of the punks.";
            // Loads the pistol built by Weapons, which Register runs earlier.
            p.defaultWeapon = Resources.Load<Transform>("Weapons/Pistol");
            set(p);
        }));

        static void LevelTypes()
        {
            // The paths are LevelTypes/Level_Offices and so on, the same names Maps loads. The
            // music and ambience ids use the lowercased type, for example event:/music/offices.
            foreach (string type in new[] { "Offices", "Medical", "Security", "Research" })
                Prefab("LevelTypes/Level_" + type, go => go.Add<LevelAttributes>(l =>
                {
                    l.levelName = type; l.bunkerSprites = new[] { Art(type + "Bunker") };
                    l.musicID = "event:/music/" + type.ToLower(); l.ambienceID = "event:/ambience/" + type.ToLower();
                    // Every level type shares the same tilesheet indexes and lights, and the same
                    // bounds: 3 to 5 rooms, room size 12 to 20, ceiling height 6 to 10.
                    l.tilesheetIndexes = new[] { 0, 1, 2 }; l.tilesheetPillarIndexes = new[] { 3 }; l.tilesheetFillIndexes = new[] { 4 }; l.tilesheetHallwayIndexes = new[] { 5 };
                    l.ambientLightColors = new[] { new Color(0.2f, 0.2f, 0.25f) }; l.pointLightColors = new[] { Color.white };
                    l.minNumOfRooms = 3; l.maxNumOfRooms = 5; l.minRoomSize = 12; l.maxRoomSize = 20; l.minCeilingHeight = 6; l.maxCeilingHeight = 10;
                }));
        }

        /// <summary>A world map: three corporate bunkers, the first open, each opening the next, the last the headquarters.</summary>
        static void Maps()
        {
            Prefab("MapPrefabs/Map_Wasteland", go =>
            {
                go.Add<MapAttributes>(m => m.mapBackground = Art("Wasteland"));
                RectTransform bunkers = Ui("Bunkers", go.transform), rects = Ui("Rects", go.transform);
                var types = new[] { "Offices", "Medical", "Security", "Research" };
                CorpBunkerAttributes previous = null;
                // Bunker i takes level types i and i + 1 from the four names, so
                // BunkerScene.MapBunkers can be at most three before types[i + 1] runs past the
                // array.
                for (int i = 0; i < BunkerScene.MapBunkers; i++)
                {
                    RectTransform b = Ui("CorpBunker" + (i + 1), bunkers);
                    // Build.Add calls the setter at once, so the lambda reads the current i. With
                    // i = 0 it gives an open bunker with difficulty 1, two floors and the Offices
                    // and Medical types; with i = 2 it gives a locked bunker with difficulty 3,
                    // four floors and Security and Research.
                    var cba = b.gameObject.Add<CorpBunkerAttributes>(c =>
                    {
                        c.isLocked = i > 0; c.isLastBunker = i == BunkerScene.MapBunkers - 1; c.baseDifficultyLevel = i + 1;
                        // floors and levelSeeds get one empty slot per floor.
                        c.numberOfFloors = 2 + i; c.floors = new Transform[2 + i]; c.levelSeeds = new int[2 + i];
                        c.potentialLevelTypes = new[] { Resources.Load<Transform>("LevelTypes/Level_" + types[i]), Resources.Load<Transform>("LevelTypes/Level_" + types[i + 1]) };
                        c.unlockBunkers = new Transform[0];
                    });
                    // Each bunker after the first lists the bunker before it in unlockBunkers; the
                    // first keeps the empty array set in the setter.
                    if (previous != null) cba.unlockBunkers = new Transform[] { previous.transform };
                    previous = cba;
                    RectTransform r = Ui("Rect" + (i + 1), rects);
                    // Map rectangles are 80 pixels square and sit 200 apart on x, starting at
                    // -200: three bunkers sit at -200, 0 and 200.
                    r.anchoredPosition = new Vector2(-200 + 200 * i, 0); r.sizeDelta = new Vector2(80, 80);
                }
            });
        }
    
        /// <summary>Two merchants: the scrapper, open from the start, sells the medic among other things.</summary>
        static void Merchants()
        {
            // Stock is loaded as GameObjects by path, so each item must come from an earlier
            // builder. That is why Merchant_Medic is built before the Scrapper that sells it.
            GameObject Item(string path) => Resources.Load<GameObject>(path);
            Merchant("Merchant_Medic", "Doc Stitch", false, Item("Armor/Visor"), Item("Sim/RoomUpgrades/Treadmill"));
            Merchant("Merchant_Scrapper", "Scrapper Jo", true, Item("Sim/RoomTypes/Lab"), Item("Characters/Ace"), Item("Weapons/Shotgun"), Item("Merchants/Merchant_Medic"));
        }
        /// <summary>
        /// Each merchant object also carries an Image and a Button, added before the attributes.
        /// </summary>
        static void Merchant(string name, string merchantName, bool unlocked, params GameObject[] items) => Prefab("Merchants/" + name, go =>
        {
            go.AddComponent<Image>();
            go.AddComponent<Button>();
            go.Add<WastelandMerchantAttributes>(m =>
            {
                m.merchantName = merchantName; m.merchantSprite = Art(name); m.unlockedOnNewGame = unlocked; m.unlockCost = 100;
                m.merchantDescription = merchantName + " trades in the wastes."; m.merchantWelcome = "Tech talks.";
                m.itemsForSale = items; m.greetings = new[] { "Welcome, punk." }; m.smallTalk = new[] { "Dust again." };
            });
        });

        /// <summary>The city map's buildings: two kinds for the rows, and a headquarters for the last row.</summary>
        static void Buildings()
        {
            // The row arrays come from the params: Office_Block offers rows 1 and 2, Clinic rows 1
            // to 3, and Fero_HQ only row 3.
            Building("Office_Block", BuildingInfo.BuildingType.CorporateOps, 2, 1, 2);
            Building("Clinic", BuildingInfo.BuildingType.Medical, 1, 1, 2, 3);
            Building("Fero_HQ", BuildingInfo.BuildingType.HQ, 3, 3);
        }
        static void Building(string name, BuildingInfo.BuildingType type, int floors, params int[] rows) => Prefab("Buildings/" + name, go =>
        {
            // Display names swap underscores for spaces, so Fero_HQ shows as "Fero HQ".
            go.Add<BuildingInfo>(b => { b.buildingName = name.Replace('_', ' '); b.numberOfFloors = floors; b.rowsAvailable = rows; b.buildingType = type; });
            // Selection uses a 1×2×1 box collider on the root. The Sprite child holds the art and
            // the highlighted, inactive and completed colours.
            go.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
            go.AddComponent<BuildingSelected>();
            GameObject sprite = Go("Sprite", go.transform);
            sprite.AddComponent<SpriteRenderer>().sprite = Art(name);
            sprite.Add<ChangeSpriteColor>(c => { c.highlightedColor = Color.yellow; c.inactiveColor = Color.grey; c.completedColor = Color.green; });
        });
    }
}
