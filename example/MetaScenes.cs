/*
 * Builds three screens entirely from code, one for each public Load method: the merchants' screen,
 * the tech-tree store and the city map. Each method starts with Audio(), puts its controllers on
 * one or two root objects, makes panels and buttons under a screen canvas, and hands those pieces
 * to the controllers' fields. Buttons are connected by passing a target component, a method name
 * string and an argument to Wire and Hover, so renaming a receiving method is not caught by the
 * compiler. Merchants, room types, upgrades and punks come from Resources folders, one figure or
 * button for each prefab found.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static BunkerPunks.Start.Build;

namespace BunkerPunks.Start
{
    /// <summary>The merchants' screen ("WastelandMerchants"), the old tech-tree store ("MetaStore") and the city map ("CityMap").</summary>
    public static class MetaScenes
    {
        public const string Merchants = "WastelandMerchants", Store = "MetaStore", City = "CityMap";

        /// <summary>
        /// Every Load method calls this first. The EventSystem with a StandaloneInputModule is what
        /// lets Unity UI deliver clicks and pointer enter and exit; without it no button on these
        /// screens gets pointer input.
        /// </summary>
        static void Audio()
        {
            // The value is discarded: only the property read matters, and it happens before
            // AudioController is added.
            _ = FMOD_StudioSystem.instance;
            Go("AudioControl").AddComponent<AudioController>();
            Go("EventSystem").AddComponent<EventSystem>().gameObject.AddComponent<StandaloneInputModule>();
        }

        public static void LoadMerchants()
        {
            Audio();
            GameObject control = Go("GameControl");
            RectTransform canvas = ScreenCanvas();
            control.AddComponent<SimSaveLoad>();
            control.AddComponent<SaveGameManager>();
            // The callback sets funnelEventName before the component is returned. This same
            // component is the second receiver of the new-game button at the end.
            AnalyticsControl analytics = control.Add<AnalyticsControl>(a => a.funnelEventName = "Merchants");
            GUIControlWastelandMerch gui = control.AddComponent<GUIControlWastelandMerch>();
            control.AddComponent<MetaStoreInventory>();
            RectTransform tutorial = Ui("TutorialPanel", canvas);
            tutorial.gameObject.AddComponent<PanelController>().dismissOnAwake = false;
            gui.tutorialPanel = tutorial;
            // Wired gets the canvas only after tutorialPanel is assigned, so the panel is already
            // in place when it runs.
            gui.Wired(canvas);

            StorePanelManager stall = Ui("StorePanel", canvas).gameObject.AddComponent<StorePanelManager>();
            // Wired() runs before the loop below reads item1Button, item2Button and item3Button
            // from the stall.
            stall.Wired();
            foreach (Button b in new[] { stall.item1Button, stall.item2Button, stall.item3Button })
            {
                b.gameObject.AddComponent<MerchantButtonAttributes>();
                // A click passes the button's own transform to PurchaseItem, so one stall method
                // serves all three buttons.
                b.Wire(stall, "PurchaseItem", b.transform);
                BunkerScene.Hover(b.gameObject, stall, "OnMouseOver", b.transform, "OnMouseExit");
            }
            MerchantInfoPanelController bubble = Ui("MerchantInfoPanel", canvas).gameObject.AddComponent<MerchantInfoPanelController>().Wired();

            var merchants = new List<RectTransform>();
            // Every Transform prefab under Resources/Merchants becomes one figure. The cast below
            // throws InvalidCastException if a prefab's root is not a RectTransform.
            foreach (Object prefab in Resources.LoadAll("Merchants", typeof(Transform)))
            {
                var merchant = (RectTransform)Object.Instantiate(prefab);
                // Instantiate adds a "(Clone)" suffix to the name; copying the prefab name keeps
                // the two names equal.
                merchant.name = prefab.name;
                merchant.SetParent(canvas, false);
                // Figures go left to right, 200 units apart, at y 100: the first at x -300, the
                // second at -100, the third at 100 and the fourth at 300.
                merchant.anchoredPosition = new Vector2(-300 + 200 * merchants.Count, 100);
                // Clicking a figure hands that figure to the stall's ActivateStorePanel, and
                // hovering it goes to the info bubble made above.
                merchant.GetComponent<Button>().Wire(stall, "ActivateStorePanel", merchant);
                BunkerScene.Hover(merchant.gameObject, bubble, "OnActivate", merchant, "OnDeactivate");
                merchants.Add(merchant);
            }
            gui.merchantButtons = merchants.ToArray();
            // The new-game button is wired twice: to gui.StartNewGame through Btn, and to
            // analytics.OnStartNewGame through Wire.
            Btn("NewGameButton", canvas, gui, "StartNewGame").Wire(analytics, "OnStartNewGame");
        }

        public static void LoadStore()
        {
            Audio();
            RectTransform canvas = ScreenCanvas();
            // Neither GameControl nor GUIControl gets a RoomManager here, so SimSaveLoad's Awake
            // and Start skip their bunker work in this scene.
            Go("GameControl").AddComponent<SimSaveLoad>();
            GameObject gui = Go("GUIControl");
            gui.AddComponent<SimSaveLoad>();
            // GUIControl carries both MetaGUIControl and SimSaveLoad. SimSaveLoad.LoadMetaStore
            // needs this, because it looks up MetaGUIControl on its own object.
            MetaGUIControl store = gui.AddComponent<MetaGUIControl>();
            MetaGameControl game = gui.AddComponent<MetaGameControl>();
            GUIControlWastelandMerch merch = gui.AddComponent<GUIControlWastelandMerch>();
            merch.tutorialPanel = Ui("MerchantsTutorialPanel", canvas);
            merch.tutorialPanel.gameObject.AddComponent<PanelController>();
            // An empty array, not null, since this screen has no merchant figures.
            merch.merchantButtons = new RectTransform[0];
            gui.AddComponent<MetaStoreInventory>();
            gui.AddComponent<SaveGameManager>();
            // Both controllers get the same Text, so either one can show the tech count.
            merch.techInventoryText = store.techInventoryText = Txt("TechText", canvas);

            MetaInfoPanelController info = Ui("InfoPanel", canvas).gameObject.AddComponent<MetaInfoPanelController>().Wired();
            store.infoPanel = (RectTransform)info.transform;
            store.tutorialPanel = Ui("TutorialPanel", canvas);
            store.tutorialPanel.gameObject.AddComponent<PanelController>();
            // Each tab is a panel under the canvas with a ButtonContainer that holds a TabButton
            // and its Text. Clicking the tab passes its panel to store.SetPanelAsActive.
            RectTransform Tab(string name)
            {
                RectTransform panel = Ui(name, canvas);
                Button tab = Btn("TabButton", Ui("ButtonContainer", panel));
                Txt("Text", tab.transform);
                tab.Wire(store, "SetPanelAsActive", panel);
                return panel;
            }
            store.bunkerPanel = Tab("BunkerPanel"); store.punksPanel = Tab("PunksPanel");
            store.weaponsPanel = Tab("WeaponsPanel"); store.armorPanel = Tab("ArmorPanel");
            // Makes one store button for each unlockable. It is named "Store_" plus the prefab
            // name, or "Store_Portrait" when unlock is null. Clicks go to game.PurchaseItem with
            // the button's transform, and hovering goes to the info panel. The forSale argument is
            // stored in isUnlockedOnNewGame.
            RectTransform StoreItem(RectTransform panel, Transform unlock, bool forSale)
            {
                Button b = Btn("Store_" + (unlock != null ? unlock.name : "Portrait"), panel);
                b.Wire(game, "PurchaseItem", b.transform);
                Txt("Text", b.transform); Img("ImgConnection", b.transform);
                b.gameObject.AddComponent<RectTransSizeFX>();
                var sb = b.gameObject.AddComponent<StoreButton>();
                sb.unlockPrefab = unlock; sb.isUnlockedOnNewGame = forSale;
                BunkerScene.Hover(b.gameObject, info, "OnMouseOverButton", b.transform, "OnMouseExitButton");
                return (RectTransform)b.transform;
            }
            foreach (Object room in Resources.LoadAll("Sim/RoomTypes/", typeof(Transform)))
            {
                var ra = ((Transform)room).GetComponent<RoomAttributes>();
                // A room type is for sale when it is not unlocked on a new game.
                RectTransform roomButton = StoreItem(store.bunkerPanel, (Transform)room, !ra.unlockedOnNewGame);
                var upgrades = new List<RectTransform>();
                // An upgrade of a room that is for sale is never for sale itself. Otherwise the
                // upgrade is for sale when it is not unlocked on a new game. For example, a room
                // unlocked on a new game with an upgrade that is not gives that upgrade true.
                foreach (Transform up in ra.upgrades) upgrades.Add(StoreItem(store.bunkerPanel, up, !ra.unlockedOnNewGame ? false : !up.GetComponent<RoomUpgradeAttributes>().unlockedOnNewGame));
                // The room's button lists its upgrade buttons as dependants.
                roomButton.GetComponent<StoreButton>().dependantUnlocks = upgrades.ToArray();
            }
            // A portrait button, with no unlock prefab and not for sale, comes first in the punks
            // panel.
            StoreItem(store.punksPanel, null, false);
            foreach (Object punk in Resources.LoadAll("Characters", typeof(Transform)))
                StoreItem(store.punksPanel, (Transform)punk, !((Transform)punk).GetComponent<CharacterStats>().unlockedOnNewGame);
            Btn("DoneButton", canvas, game, "OnDoneButton");
            // Wired runs last, after every panel field of store has been assigned.
            store.Wired(canvas);
        }

        public static void LoadCity()
        {
            Audio();
            RectTransform canvas = ScreenCanvas();
            GameObject camera = Go("Main Camera");
            // The tag is how Camera.main finds this camera.
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.AddComponent<OnMouseOver>();
            camera.AddComponent<CameraZoomToPoint>();
            // The camera sits 20 units up at z 4, pitched 90 degrees to look straight down on the
            // middle row of spawn points.
            camera.transform.position = new Vector3(0, 20, 4);
            camera.transform.rotation = Quaternion.Euler(90, 0, 0);

            GameObject control = Go("GameControl");
            control.AddComponent<BuildingManager>();
            control.AddComponent<MapSaveLoad>();
            // The value returned by Wired gets buildingInfoPanel in the same statement.
            control.AddComponent<MapScreenGUIController>().Wired(canvas).buildingInfoPanel = Ui("BuildingInfoPanel", canvas);
            control.AddComponent<MapScreenGameControl>();
            control.AddComponent<GUIFadeToBlack>();
            control.AddComponent<EscToLoadLevel>();
            BuildingManager city = control.GetComponent<BuildingManager>();
            // Makes five spawn points for each row, at x -4, -2, 0, 2 and 4 with y 0 and z = 4 *
            // row: row 0 sits at z 0, row 1 at z 4 and row 2 at z 8.
            Transform[] Row(int row)
            {
                var points = new Transform[5];
                for (int i = 0; i < 5; i++)
                {
                    points[i] = Go("Spawn Point").transform;
                    points[i].position = new Vector3(-4 + 2 * i, 0, 4 * row);
                }
                return points;
            }
            city.row1SpawnPoints = Row(0); city.row2SpawnPoints = Row(1); city.row3SpawnPoints = Row(2);
        }
    }
}
