/*
 * Builds the gameplay scene at run time. Load adds a "GameControl" object with its tag and the
 * save, level, cheat, decal, damage-text, analytics and pause components. It then builds the HUD,
 * cheat panel, pause menu and loading panel on a screen canvas, the audio object, and a "world"
 * object that holds the floor's generation, entity, door and lighting settings. WeaponSprite
 * builds packed sprites with animations for every weapon asset.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static BunkerPunks.Start.Build;

namespace BunkerPunks.Start
{
    /// <summary>The gameplay scene, "Gameplay": the world that builds the floor, GameControl, the HUD, the audio and the loading panel.
    /// Its content (the player, enemies, doors, drops...) is registered by <see cref="GameplayContent"/>.</summary>
    public static class GameplayScene
    {
        public const string Name = "Gameplay";

        public static void Load()
        {
            _ = FMOD_StudioSystem.instance;
            Go("EventSystem").AddComponent<EventSystem>().gameObject.AddComponent<StandaloneInputModule>();

            GameObject control = Go("GameControl");
            control.tag = "GameControl";
            control.AddComponent<SaveGameManager>();
            control.AddComponent<SimSaveLoad>();
            control.AddComponent<LevelManager>();
            control.AddComponent<CheatsActive>();
            // The cheat key loads the bunker scene. ChangeLevel targets this scene's own name, so
            // its change reloads Gameplay after a 0.1 second delay.
            control.Add<Cheat_LoadLevelOnKey>(c => c.levelName = BunkerScene.Name);
            control.Add<ChangeLevel>(c => { c.sceneName = Name; c.delayBeforeSceneChange = 0.1f; });
            control.Add<DecalFactory>(d =>
            {
                // The chained assignments give all four decal kinds the one Decals/Decal prefab, a
                // starting stock of 10 and a minimum of 5.
                d.splatterPrefabBlood = d.splatterPrefabOil = d.decalPrefabBullet = d.decalPrefabShotgun = Resources.Load<Transform>("Decals/Decal");
                d.startingInventoryBlood = d.startingInventoryOil = d.startingInventoryBullet = d.startingInventoryShotgun = 10;
                d.minInventoryBlood = d.minInventoryOil = d.minInventoryBullet = d.minInventoryShotgun = 5;
            });
            control.Add<DamageTextController>(d => d.floatingTextPrefab = Resources.Load<Transform>("GUI/DamageText"));
            control.Add<AnalyticsControl>(a => a.funnelEventName = "Level");

            RectTransform canvas = ScreenCanvas();
            GameObject gui = Go("GUIControl");
            GUIController hud = gui.AddComponent<GUIController>();
            hud.eventTextPrefab = (RectTransform)Resources.Load<Transform>("GUI/EventText");
            // Both weapon icons are set before hud.Wired, so Wired keeps them and does not make
            // plain UI objects in their place.
            hud.curWeaponIcon = WeaponSprite("CurWeaponIcon", canvas);
            hud.altWeaponIcon = WeaponSprite("AltWeaponIcon", canvas);
            // Creates the HUD fields still unset, including postGamePopup, which the continue
            // button below is parented to.
            hud.Wired(canvas);
            gui.AddComponent<ReticleController>().Wired(canvas);
            gui.AddComponent<GUIFadeToBlack>();
            var exit = gui.AddComponent<ExitToMainMenuController>();
            Btn("ContinueButton", hud.postGamePopup, control.GetComponent<ChangeLevel>(), "OnChangeLevel");
            RectTransform weapons = Ui("Weapons", canvas);
            // The "Weapons" object has its own PackedSprite and three weapon-sprite children, each
            // with the full weapon animation list.
            weapons.gameObject.AddComponent<PackedSprite>();
            foreach (string sprite in new[] { "WeaponSprite1", "WeaponSprite2", "WeaponSpriteLarge1" }) WeaponSprite(sprite, weapons);
            Img("ImpactDamageOverlay", canvas);
            Img("EventOverlay", canvas);
            RectTransform cheats = Ui("CheatPanel", canvas);
            CheatMenuController cheatMenu = cheats.gameObject.AddComponent<CheatMenuController>();
            Btn("GodModeButton", cheats, cheatMenu, "EnterGodMode");
            Btn("EndLevelButton", cheats, cheatMenu, "CheatEndLevel");
            Btn("EndBunkerButton", cheats, cheatMenu, "CheatEndBunker");
            Btn("MaxAllButton", cheats, cheatMenu, "MaxAll");
            Btn("SprintButton", cheats, cheatMenu, "SpritingOn");
            // The shotgun prefab is passed as the argument of GiveWeapon.
            Btn("GiveShotgunButton", cheats, cheatMenu, "GiveWeapon", Resources.Load<Transform>("Weapons/Shotgun"));
            Btn("BunkerButton", cheats, cheatMenu, "LoadLevel", BunkerScene.Name);
            // The cheat spawner, at the middle of the floor: what it spawns stands 2 higher, at the floor's height
            var spawner = Go("EntitySpawner").Add<Cheat_EntitySpawner>(s => s.entities = new[] { "Grunt", "Guard", "Warden" }.Select(e => Resources.Load<Transform>("Enemies/" + e)).ToArray());
            spawner.transform.position = new Vector3(64, 0, 64);
            // Each button passes its index into entities to SpawnEntity and is named after the
            // loaded prefab, for example "SpawnGruntButton".
            for (int i = 0; i < spawner.entities.Length; i++) Btn("Spawn" + spawner.entities[i].name + "Button", cheats, spawner, "SpawnEntity", i);
            Txt("SeedText", canvas).gameObject.AddComponent<LevelSeedDisplay>();
            hud.postGamePopup.SetAsLastSibling(); // the popup stands over the HUD

            RectTransform pauseMenu = Ui("PauseMenu", canvas);
            // The pause menu starts hidden, and PauseGame holds the reference it needs to show it.
            pauseMenu.gameObject.SetActive(false);
            PauseGame pause = control.Add<PauseGame>(p => p.pauseMenu = pauseMenu);
            // Exit to the main menu: the pause menu goes and time runs again, for the fade
            Button exitButton = Btn("ExitButton", pauseMenu, pause, "DisablePauseMenu");
            // Added after DisablePauseMenu, so the exit runs with the menu already closed.
            exitButton.Wire(exit, "OnExitToMainMenu");

            GameObject audio = Go("AudioControl");
            audio.AddComponent<AudioController>();
            audio.AddComponent<MusicControllerGameplay>().Wired();
            audio.AddComponent<PausableObject>();

            RectTransform loading = Ui("LoadingPanel", canvas);
            loading.gameObject.Add<LoadingPanelController>(l =>
            {
                l.loadingImage = Img("LoadingImage", loading);
                l.loadingText = Txt("LoadingText", loading);
                l.loadingScenes = new[] { Resources.Load<LoadingScene>("GUI/LoadingScene") };
            });

            GameObject world = Go("world");
            world.Add<World>(w => { w.chunk = Resources.Load<GameObject>("World/Chunk"); w.ceilingHeight = 14; });
            world.Add<MapGeneration>(m =>
            {
                // The floor is 128 by 16 by 128, set by the chained assignment. The world's
                // ceiling height is 14 and tunnel ceilings are 6.
                m.worldX = m.worldZ = 128; m.worldY = 16; m.tunnelCeilingHeight = 6; m.externalWallThickness = 8;
                m.roomPrefab = Resources.Load<GameObject>("World/Room");
            });
            world.Add<EntityPlacement>(e =>
            {
                e.player = Resources.Load<Transform>("Player/Player");
                e.endPoint = Resources.Load<Transform>("Player/EndPoint");
                // Both tables have eight entries. Enemies per room rise from 1 to 5, with each
                // count used twice after the first.
                e.difficultyCurve = new[] { 1, 2, 3, 4, 5, 6, 7, 8 };
                e.enemiesPerRoom = new[] { 1, 2, 2, 3, 3, 4, 4, 5 };
                e.difficultyVariancePerRoom = 2;
            });
            world.Add<DoorPlacement>(d =>
            {
                // All four departments share one width-2 door prefab and one width-3 door prefab.
                d.securityWidth2Door = d.medicalWidth2Door = d.officesWidth2Door = d.researchWidth2Door = Resources.Load<Transform>("Doors/Door_2");
                d.securityWidth3Door = d.medicalWidth3Door = d.officesWidth3Door = d.researchWidth3Door = Resources.Load<Transform>("Doors/Door_3");
                d.elevatorDoor = Resources.Load<Transform>("Doors/ElevatorDoor");
            });
            // The lighting container is a new root object named "Lighting".
            world.Add<LevelLighting>(l => { l.lightingContainer = Go("Lighting").transform; l.medPointLight = Resources.Load<Transform>("Lights/PointLight"); });
        }

        /// <summary>
        /// Adds three animations for every WeaponAttributes asset under Resources/Weapons: the base
        /// name, name_shoot and name_switch, each with 4 frames. Two weapons therefore give six
        /// animations.
        /// </summary>
        static PackedSprite WeaponSprite(string name, Transform parent)
        {
            var sprite = Ui(name, parent).gameObject.AddComponent<PackedSprite>();
            foreach (Object w in Resources.LoadAll("Weapons", typeof(WeaponAttributes)))
            {
                string anim = ((WeaponAttributes)w).animationName;
                foreach (string suffix in new[] { "", "_shoot", "_switch" })
                    sprite.animations.Add(new UVAnimation { name = anim + suffix, frameCount = 4 });
            }
            return sprite;
        }
    }
}
