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

        /// <summary>A menu button: it goes to its scene, with the click and rollover sounds.</summary>
        static Button SceneButton(string name, Transform parent, string scene)
        {
            Button b = Btn(name, parent);
            Txt("Text", b.transform).text = name.Replace("Button", "");
            var change = b.gameObject.Add<ChangeLevel>(c => { c.sceneName = scene; c.audioClickID = "event:/ui/btn_normal"; });
            var click = b.gameObject.AddComponent<OnClickPlaySound>();
            var rollover = b.gameObject.AddComponent<OnRolloverPlaySound>();
            b.Wire(change, "OnChangeLevel");
            b.Wire(click, "PlayClickSound");
            BunkerScene.Hover(b.gameObject, rollover, "OnRollOver", null, "OnRollOver");
            b.gameObject.AddComponent<RectTransSizeFX>();
            b.gameObject.AddComponent<ToolTip>().toolTipText = name;
            return b;
        }

        public static void LoadMenu()
        {
            _ = FMOD_StudioSystem.instance;
            Go("EventSystem").AddComponent<EventSystem>();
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
            Txt("Title", canvas).gameObject.Add<FlashText>(f => f.flashColor = Color.red);

            Button cont = SceneButton("ContinueButton", canvas, BunkerScene.Name);
            cont.Wire(cont.GetComponent<ChangeLevel>(), "CheckIfBunkerSimVisited");
            SceneButton("MerchantsButton", canvas, MetaScenes.Merchants);
            Button quit = Btn("QuitButton", canvas);
            quit.gameObject.AddComponent<DisableButtonOnClick>();

            RectTransform credits = Ui("CreditsPanel", canvas);
            credits.gameObject.AddComponent<PanelController>().dismissOnAwake = false;
            credits.gameObject.Add<ScrollingText>(s => { s.textRect = Txt("CreditsText", credits).rectTransform; s.scrollSpeed = 0.5f; s.dismissOnEsc = true; });
            Btn("CreditsButton", canvas, credits.GetComponent<ScrollingText>(), "StartScroll");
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
            gui.AddComponent<GUIController>().Wired(gui.transform);
            gui.AddComponent<ReticleController>().Wired(gui.transform);
            foreach (string n in new[] { "Weapons", "WeaponSprite1", "WeaponSprite2", "WeaponSpriteLarge1" }) Go(n, gui.transform).AddComponent<PackedSprite>();
            Img("ImpactDamageOverlay", gui.transform); Img("EventOverlay", gui.transform);
            GameObject player = (GameObject)Object.Instantiate(Resources.Load("Player/Player"));
            player.name = "Player";

            GameObject station = Go("UpgradeStation");
            station.AddComponent<UpgradeManager>();
            var menu = station.AddComponent<UpgradeMenuControl>();
            menu.upgradeType = new[] { "Upgrade" };
            menu.upgradeButtons = new Transform[5];
            for (int i = 0; i < 5; i++)
            {
                GameObject b = Go("UpgradeButton" + (i + 1), station.transform);
                b.AddComponent<PackedSprite>();
                b.AddComponent<UIButton>();
                Go("UpgradeNameText", b.transform).AddComponent<SpriteText>();
                Go("Description Text", b.transform).AddComponent<SpriteText>();
                menu.upgradeButtons[i] = b.transform;
            }
            menu.increaseMaxHealthPrefab = Resources.Load<Transform>("Upgrades/IncreaseMaxHealth");
            menu.maxStatsPrefab = Resources.Load<Transform>("Upgrades/MaxStats");
            var stats = Go("PlayerStats").AddComponent<UpgradeMenuPlayerStatsControl>();
            foreach (System.Reflection.FieldInfo f in typeof(UpgradeMenuPlayerStatsControl).GetFields())
                f.SetValue(stats, f.FieldType == typeof(SpriteText) ? Go(f.Name, stats.transform).AddComponent<SpriteText>() : (object)Go(f.Name, stats.transform).AddComponent<PackedSprite>());
        }
    }
}
