/*
 * Builds the main menu and the upgrade station at run time. LoadMenu adds the control and audio
 * objects, a flashing title, Continue and Merchants scene buttons, a scrolling credits panel and
 * the resolution options. SceneButton gives each scene button its text, scene change, sounds, pop
 * effect and tooltip. LoadStation builds collider-based buttons in world space, a player instance
 * and stat displays filled by reflection.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static BunkerPunks.Start.Build;

namespace BunkerPunks.Start
{
    /// <summary>The main menu ("MainMenu"), where the start opens and the game returns, and the old upgrade station ("UpgradeStation").</summary>
    public static class MenuScenes
    {
        public const string Menu = "MainMenu", Station = "UpgradeStation";

        /// <summary>A menu button: it goes to its scene once, with the click sound; the pointer over it pops it, with the rollover sound.</summary>
        static Button SceneButton(string name, Transform parent, string scene)
        {
            Button b = Btn(name, parent);
            // The label is the name without "Button", so "ContinueButton" shows "Continue".
            Txt("Text", b.transform).text = name.Replace("Button", "");
            var change = b.gameObject.Add<ChangeLevel>(c => c.sceneName = scene);
            var click = b.gameObject.AddComponent<OnClickPlaySound>();
            var rollover = b.gameObject.AddComponent<OnRolloverPlaySound>();
            // Clicks run, in order: change level, play the click sound, then
            // DisableButtonOnClick.OnMouseDown.
            b.Wire(change, "OnChangeLevel");
            b.Wire(click, "PlayClickSound");
            b.Wire(b.gameObject.AddComponent<DisableButtonOnClick>(), "OnMouseDown");
            var pop = b.gameObject.AddComponent<RectTransSizeFX>();
            // Hover puts the enter entry first, so triggers[0] gets a second enter listener that
            // plays the rollover sound after PopUp.
            BunkerScene.Hover(b.gameObject, pop, "PopUp", null, "PopDown").triggers[0].callback.AddPersistentListener(rollover, "OnRollOver");
            // The tooltip shows the full object name, including "Button".
            b.gameObject.AddComponent<ToolTip>().toolTipText = name;
            return b;
        }

        public static void LoadMenu()
        {
            _ = FMOD_StudioSystem.instance;
            Go("EventSystem").AddComponent<EventSystem>().gameObject.AddComponent<StandaloneInputModule>();
            GameObject control = Go("GameControl");
            control.AddComponent<SimSaveLoad>();
            control.AddComponent<SteamVerification>().enableSteamVerification = true;
            control.AddComponent<UnityAnalyticsIntegration>();
            control.Add<AnalyticsControl>(a => a.funnelEventName = "Main Menu");
            control.AddComponent<ScreenshotCapture>();
            GameObject audio = Go("AudioControl");
            audio.AddComponent<AudioController>();
            audio.AddComponent<MusicController_FMOD>().Wired();
            RectTransform canvas = ScreenCanvas();
            Text title = Txt("Title", canvas);
            title.rectTransform.anchoredPosition = new Vector2(0, 300);
            FlashText flash = title.gameObject.Add<FlashText>(f => f.flashColor = Color.red);
            // The title flashes red while the pointer is over it: enter passes true and exit
            // passes false.
            BunkerScene.Hover(title.gameObject, flash, "SetIsFlashing", true, "SetIsFlashing", false);

            Button cont = SceneButton("ContinueButton", canvas, BunkerScene.Name);
            // Appended after SceneButton's three listeners, so CheckIfBunkerSimVisited runs last
            // on a click.
            cont.Wire(cont.GetComponent<ChangeLevel>(), "CheckIfBunkerSimVisited");
            ((RectTransform)cont.transform).anchoredPosition = new Vector2(0, 150);
            ((RectTransform)SceneButton("MerchantsButton", canvas, MetaScenes.Merchants).transform).anchoredPosition = new Vector2(0, -150);

            RectTransform credits = Ui("CreditsPanel", canvas);
            // The credits panel covers the whole canvas and is not dismissed on Awake.
            credits.sizeDelta = canvas.sizeDelta;
            credits.gameObject.AddComponent<PanelController>().dismissOnAwake = false;
            // Scrolls the credits text at speed 0.5, and Esc dismisses it.
            credits.gameObject.Add<ScrollingText>(s => { s.textRect = Txt("CreditsText", credits).rectTransform; s.scrollSpeed = 0.5f; s.dismissOnEsc = true; });
            ((RectTransform)Btn("CreditsButton", canvas, credits.GetComponent<ScrollingText>(), "StartScroll").transform).anchoredPosition = new Vector2(0, -300);
            BunkerScene.Options(canvas);
        }

        /// <summary>The old upgrade station between floors: five offered upgrades, and the player as the last floor left them.</summary>
        public static void LoadStation()
        {
            _ = FMOD_StudioSystem.instance;
            GameObject control = Go("GameControl");
            control.tag = "GameControl";
            control.AddComponent<SaveGameManager>();
            control.AddComponent<SimSaveLoad>();
            control.AddComponent<CheatsActive>();
            GameObject gui = Go("GUIControl");
            // Without a canvas, the HUD and reticle UI fields are created under the GUIControl
            // object itself.
            gui.AddComponent<GUIController>().Wired(gui.transform);
            gui.AddComponent<ReticleController>().Wired(gui.transform);
            foreach (string n in new[] { "Weapons", "WeaponSprite1", "WeaponSprite2", "WeaponSpriteLarge1" }) Go(n, gui.transform).AddComponent<PackedSprite>();
            Img("ImpactDamageOverlay", gui.transform); Img("EventOverlay", gui.transform);
            // Renamed because Instantiate adds "(Clone)" to the copy's name.
            GameObject player = (GameObject)Object.Instantiate(Resources.Load("Player/Player"));
            player.name = "Player";

            GameObject station = Go("UpgradeStation");
            station.AddComponent<UpgradeManager>();
            var menu = station.AddComponent<UpgradeMenuControl>();
            menu.upgradeType = new[] { "Upgrade" };
            menu.upgradeButtons = new Transform[5];
            // EZ GUI buttons: colliders in front of the player's camera, each calling its method on the menu
            GameObject StationButton(string name, Vector3 position, string method)
            {
                GameObject b = Go(name, station.transform);
                b.transform.position = position;
                // Each button is a thin 1.5 by 1 box collider whose UIButton calls the named
                // method on the menu.
                b.AddComponent<BoxCollider>().size = new Vector3(1.5f, 1, 0.1f);
                b.Add<UIButton>(u => { u.scriptWithMethodToInvoke = menu; u.methodToInvoke = method; });
                return b;
            }
            for (int i = 0; i < 5; i++)
            {
                // Five buttons 2 apart at x = -4 to 4, height 1 and depth 8, calling OnButton1 to
                // OnButton5.
                GameObject b = StationButton("UpgradeButton" + (i + 1), new Vector3(-4 + 2 * i, 1, 8), "OnButton" + (i + 1));
                b.AddComponent<PackedSprite>();
                Go("UpgradeNameText", b.transform).AddComponent<SpriteText>();
                Go("Description Text", b.transform).AddComponent<SpriteText>();
                menu.upgradeButtons[i] = b.transform;
            }
            StationButton("NextButton", new Vector3(0, -1, 8), "Next");
            menu.increaseMaxHealthPrefab = Resources.Load<Transform>("Upgrades/IncreaseMaxHealth");
            menu.maxStatsPrefab = Resources.Load<Transform>("Upgrades/MaxStats");
            var stats = Go("PlayerStats").AddComponent<UpgradeMenuPlayerStatsControl>();
            // Every public field of the stats control gets a child named after it: a SpriteText if
            // the field is a SpriteText, otherwise a PackedSprite.
            foreach (System.Reflection.FieldInfo f in typeof(UpgradeMenuPlayerStatsControl).GetFields())
                f.SetValue(stats, f.FieldType == typeof(SpriteText) ? Go(f.Name, stats.transform).AddComponent<SpriteText>() : (object)Go(f.Name, stats.transform).AddComponent<PackedSprite>());
        }
    }
}
