/*
 * Builds the bunker scene at run time, adding the objects, components and inspector values a saved
 * scene would hold. Load is the entry point. It creates the control, GUI and audio objects, then
 * the screen canvas, the room tiles, the build and upgrade panels, the punk cards, the equip,
 * epitaph, game-over and tutorial panels, the world map and the options. Card, RoomPanel,
 * EquipPanel, BunkerNames and Options each fill one part, and Hover adds pointer enter and exit
 * listeners. Order matters: EquipPanel finds "SimGameControl" by name, and Wired is called only
 * after a script's fields are set by hand, so it keeps them and fills only the ones still unset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static BunkerPunks.Start.Build;

namespace BunkerPunks.Start
{
    /// <summary>The bunker scene, "RecruitPunks": the bunker's tiles, the punk cards, the build, upgrade, runner, equip,
    /// epitaph, game-over and tutorial panels, and the world map.</summary>
    public static class BunkerScene
    {
        public const string Name = "RecruitPunks";
        /// <summary>
        /// Tiles are laid out as two rows of three. Cards is the number of punk cards, and
        /// MapBunkers the number of corporate bunkers on the map.
        /// </summary>
        public const int Tiles = 6, Cards = 4, MapBunkers = 3;

        /// <summary>An Event Trigger: the pointer entering calls enter with arg, and leaving calls exit with exitArg.</summary>
        public static EventTrigger Hover(GameObject go, Object target, string enter, object arg, string exit, object exitArg = null)
        {
            // Each call adds another EventTrigger component to the object, so calling it twice on
            // one object leaves two triggers.
            var trigger = go.AddComponent<EventTrigger>();
            var on = new EventTrigger.Entry { eventID = EventTriggerType.PointerEnter };
            on.callback.AddPersistentListener(target, enter, arg);
            var off = new EventTrigger.Entry { eventID = EventTriggerType.PointerExit };
            off.callback.AddPersistentListener(target, exit, exitArg);
            // The enter entry is added first, so it is triggers[0] and exit is triggers[1].
            // MenuScenes.SceneButton relies on this order.
            trigger.triggers.Add(on); trigger.triggers.Add(off);
            return trigger;
        }

        public static void Load()
        {
            // Reads the FMOD_StudioSystem instance before any audio component is added, so its
            // getter has already run.
            _ = FMOD_StudioSystem.instance;
            // One floating-number prefab, with a Text and a FloatingTextController, is shared by
            // the GUI control and the equip panel.
            Transform floatingNumber = Host.Prefab("GUI/FloatingNumber", go => { go.AddComponent<Text>(); go.AddComponent<FloatingTextController>(); }).transform;
            GameObject control = Go("SimGameControl");
            GameObject gui = Go("GUIControl");
            GameObject audio = Go("AudioControl");
            audio.AddComponent<AudioController>();
            audio.AddComponent<MusicController_FMOD>().Wired();
            Go("EventSystem").AddComponent<EventSystem>().gameObject.AddComponent<StandaloneInputModule>();
            RectTransform canvas = ScreenCanvas();

            // The starting funds are 500 creds and 50 tech. guiController points back at the
            // GUIControl object.
            control.Add<BunkerAttributes>(b => { b.guiController = gui.transform; b.creds = 500; b.tech = 50; });
            SimManager simManager = control.Add<SimManager>(s => s.startRunSoundID = "event:/ui/bunker/start_run");
            control.AddComponent<SimSaveLoad>();
            RoomManager roomManager = control.AddComponent<RoomManager>();
            control.AddComponent<CharacterManager>();
            control.AddComponent<EquipmentManager>();
            control.AddComponent<SimModifierCollector>();
            control.AddComponent<RecruitmentManager>();
            control.AddComponent<TurnManager>();
            control.AddComponent<GameOver>();
            control.Add<AnalyticsControl>(a => a.funnelEventName = "Bunker");

            SimGUIControl sgc = gui.AddComponent<SimGUIControl>();
            gui.AddComponent<GUIFadeToBlack>();

            // The bunker: tiles with their upgrade slots, ladders and hallways
            RectTransform bunker = Ui("BunkerRooms", canvas);
            // Made before the tiles because each tile's hover trigger targets it. Wired puts its
            // UI fields under the panel itself.
            RoomInfoPanelController roomInfo = Ui("RoomInfoPanel", canvas).gameObject.AddComponent<RoomInfoPanelController>().Wired();
            var tiles = new List<Transform>();
            for (int i = 0; i < Tiles; i++)
            {
                Button tileBtn = Btn("Room" + (i + 1), bunker);
                RectTransform tile = (RectTransform)tileBtn.transform;
                // Tile i goes in column i % 3 and row i / 3. For example, i = 4 gives (-300 + 120,
                // 200 - 150) = (-180, 50), the middle tile of the second row.
                tile.anchoredPosition = new Vector2(-300 + 120 * (i % 3), 200 - 150 * (i / 3));
                RoomAttributes ra = tile.gameObject.AddComponent<RoomAttributes>();
                ra.roomType = RoomAttributes.RoomType.Empty;
                // The click passes the tile itself to SelectRoom, so one method serves all six
                // tiles.
                tileBtn.Wire(sgc, "SelectRoom", tile);
                Hover(tile.gameObject, roomInfo, "OnMouseOverStart", tile, "OnMouseOverEnd");
                // Each tile gets three upgrade buttons, and each button is wired to three
                // persistent listeners.
                for (int slot = 1; slot <= 3; slot++)
                {
                    Button up = Btn("Upgrade" + slot, tile);
                    // The listeners are added in this order, and UnityEvent runs them in list
                    // order. So the slot number and the upgrade button are set on SimGUIControl
                    // before SelectRoom runs for this tile.
                    up.Wire(sgc, "SetUpgradeSlot", slot);
                    up.Wire(sgc, "SetUpgrade", up.transform);
                    up.Wire(sgc, "SelectRoom", tile);
                    // The hover method is picked by slot number, for example "OnMouseOverUpgrade2"
                    // for slot 2. The tile is passed either way.
                    Hover(up.gameObject, roomInfo, "OnMouseOverUpgrade" + slot, tile, "OnMouseOverEnd");
                    // Each slot fills its own numbered group of fields on RoomAttributes: the
                    // button, an image and a tier text.
                    if (slot == 1) { ra.upgradeBtn1 = up.transform; ra.Up1Image = Img("Up1Image", tile); ra.tierText1 = Txt("Tier1", tile); }
                    if (slot == 2) { ra.upgradeBtn2 = up.transform; ra.Up2Image = Img("Up2Image", tile); ra.tierText2 = Txt("Tier2", tile); }
                    if (slot == 3) { ra.upgradeBtn3 = up.transform; ra.Up3Image = Img("Up3Image", tile); ra.tierText3 = Txt("Tier3", tile); }
                }
                ra.lightsImage = Img("Lights", tile);
                // The room image is the tile button's own Image, which Btn also set as the
                // button's target graphic.
                ra.roomImage = tile.GetComponent<Image>();
                ra.roomIcon = Img("Icon", tile);
                tiles.Add(tile);
            }
            // rooms keeps the order Room1 to Room6, the same order as the index i in the layout
            // above.
            roomManager.rooms = tiles.ToArray();
            // Ladders and hallways are bare RectTransforms under the bunker, two and three of
            // them.
            roomManager.ladders = new Transform[] { Ui("Ladder1", bunker), Ui("Ladder2", bunker) };
            roomManager.hallways = new Transform[] { Ui("Hallway1", bunker), Ui("Hallway2", bunker), Ui("Hallway3", bunker) };

            // The build and upgrade panels: their buttons are their direct children
            sgc.roomSelectionPanel = RoomPanel("RoomSelectionPanel", canvas, true, roomInfo, b => b.Wire(b.GetComponent<RoomButton>(), "BuildRoom"));
            // Upgrade buttons get two listeners on their own RoomButton, run in this order:
            // SendUpgradeToBuild, then UpgradeRoom.
            sgc.roomUpgradePanel = RoomPanel("RoomUpgradePanel", canvas, false, roomInfo, b =>
            {
                b.Wire(b.GetComponent<RoomButton>(), "SendUpgradeToBuild");
                b.Wire(b.GetComponent<RoomButton>(), "UpgradeRoom");
            });
            sgc.roomInfoPanel = roomInfo.transform;
            sgc.notImplementedUpgradePrefab = Resources.Load<Transform>("Sim/RoomUpgrades/NotImplementedUpgradePrefab");
            sgc.lockedUpgradePrefab = Resources.Load<Transform>("Sim/RoomUpgrades/LockedUpgradePrefab");

            // The punk cards, and the same cards in the select-runner panel
            RectTransform cards = Ui("CharacterInfoPanel", canvas);
            RectTransform selectRunner = Ui("SelectRunnerPanel", canvas);
            selectRunner.gameObject.AddComponent<PanelController>().dismissOnEsc = true;
            sgc.characterDisplayContainer = new List<Transform>();
            sgc.characterSelectDisplayContainer = new List<Transform>();
            sgc.recruitCharacterDisplayContainer = new List<Transform>();
            // Each index builds two cards: a display card in the info panel and a clickable copy
            // in the select-runner panel. recruitCharacterDisplayContainer is left as an empty
            // list.
            for (int i = 0; i < Cards; i++)
            {
                RectTransform card = Card("PunkCard" + (i + 1), cards);
                // Cards are spaced 200 apart along y = -300, so x runs -300, -100, 100, 300 for
                // the four cards.
                card.anchoredPosition = new Vector2(-300 + 200 * i, -300);
                sgc.characterDisplayContainer.Add(card);
                RectTransform select = Card("SelectCard" + (i + 1), selectRunner);
                // The card gets a Button after Card has run, and the click passes the card itself
                // to SelectRunner.
                select.gameObject.AddComponent<Button>().Wire(sgc, "SelectRunner", select);
                sgc.characterSelectDisplayContainer.Add(select);
            }
            sgc.selectRunnerPanel = selectRunner;
            sgc.characterInfoPanelContainer = cards;
            sgc.bunkerRoomContainer = bunker;

            // Equip panel, epitaph, game over, tutorial
            RectTransform equip = Ui("EquipPanel", canvas);
            equip.gameObject.AddComponent<PanelController>();
            // EquipPanel finds SimManager through the "SimGameControl" object, so it has to run
            // after that object was made and given its SimManager above.
            EquipPanel(equip, canvas, floatingNumber);
            sgc.equipPanel = equip;
            RectTransform epitaph = Ui("EpitaphPanel", canvas);
            epitaph.gameObject.AddComponent<PanelController>();
            epitaph.gameObject.AddComponent<EpitaphPanelController>().Wired();
            sgc.epitaphPanel = epitaph;
            RectTransform gameOver = Ui("GameOverPanel", canvas);
            // The game-over panel's only button calls OnEndGame on the GameOver component of the
            // control object.
            Btn("MainMenuButton", gameOver, control.GetComponent<GameOver>(), "OnEndGame");
            sgc.gameOverPanel = gameOver;
            RectTransform tutorial = Ui("TutorialPanel", canvas);
            tutorial.gameObject.AddComponent<PanelController>().dismissOnEsc = true;
            sgc.tutorialPanel = tutorial;
            sgc.recruitButton = Btn("RecruitButton", canvas).transform;
            sgc.floatingNumberPrefab = floatingNumber;
            // Runs after every field above is set. Wired keeps fields that already hold a live
            // object, so only the remaining UI fields are created, under the canvas and named
            // after their fields.
            sgc.Wired(canvas);

            // The world map, and the button that opens it
            RectTransform map = Ui("MapPanel", canvas);
            map.gameObject.AddComponent<Image>();
            MapPanelController mapPanel = map.gameObject.AddComponent<MapPanelController>();
            map.gameObject.AddComponent<BunkerNameGenerator>();
            BunkerNames(map.GetComponent<BunkerNameGenerator>());
            RectTransform corp = Ui("Bunkers", map);
            var bunkers = new List<Transform>();
            for (int i = 0; i < MapBunkers; i++)
            {
                Button b = Btn("CorpBunker" + (i + 1), corp);
                b.gameObject.AddComponent<RectTransSizeFX>();
                // Bunker i gets 2 + i floors and the same number of level seeds, so CorpBunker1
                // has 2 and CorpBunker3 has 4. unlockBunkers always has five empty slots.
                b.gameObject.Add<CorpBunkerAttributes>(c => { c.unlockBunkers = new Transform[5]; c.floors = new Transform[2 + i]; c.levelSeeds = new int[2 + i]; });
                b.Wire(mapPanel, "SetBunkerToRun", b.transform);
                // Unlike the room hovers, the exit method also receives the bunker's transform.
                Hover(b.gameObject, mapPanel, "OnMouseOverBunker", b.transform, "OnMouseExitBunker", b.transform);
                bunkers.Add(b.transform);
            }
            mapPanel.corporateBunkers = bunkers.ToArray();
            mapPanel.bunkerStatusIconPrefab = (RectTransform)Host.Prefab("GUI/BunkerStatusIcon", go => go.AddComponent<Image>()).transform;
            mapPanel.mapInfoPanel = Ui("MapInfoPanel", canvas);
            mapPanel.mapInfoPanel.gameObject.AddComponent<PanelController>();
            mapPanel.equipPanel = equip;
            // The seven floor images, Floor0 to Floor6, are parented to mapInfoBunkerImages, so
            // this Wired call comes before them.
            mapPanel.Wired(map);
            for (int i = 0; i <= 6; i++) Img("Floor" + i, mapPanel.mapInfoBunkerImages);
            // Each sprite array holds a single blank 64 by 64 sprite.
            map.gameObject.Add<MapGenerator>(g => { g.multiBunkerSprites = new[] { Art("MultiBunker") }; g.hqBunkerSprites = new[] { Art("HQBunker") }; });
            // The map panel is opened by a canvas button that calls OnSelect.
            Btn("MapButton", canvas, mapPanel, "OnSelect");
            Options(canvas);
        }

        /// <summary>The options: a resolution drop-down.</summary>
        public static void Options(Transform canvas)
        {
            // The drop-down's top button has a Text child, and the option list container sits
            // under the same button.
            Button top = Btn("ResolutionButton", canvas);
            Txt("Text", top.transform);
            var dropdown = top.gameObject.AddComponent<Dropdown>();
            dropdown.topButton = (RectTransform)top.transform;
            dropdown.buttonContainer = Ui("ResolutionList", top.transform);
            // The option prefab has an Image, a Button and a Text child. Each option is 160 by 30.
            dropdown.buttonPrefab = (RectTransform)Host.Prefab("GUI/DropdownOption", go => { go.AddComponent<Image>(); go.AddComponent<Button>(); Txt("Text", go.transform); }).transform;
            dropdown.buttonPrefab.sizeDelta = new Vector2(160, 30);
            top.Wire(dropdown, "OnDropdownButton");
            top.gameObject.AddComponent<ResolutionController>();
        }

        /// <summary>
        /// Builds one punk card: a portrait image, a CharacterInfoDisplay whose single UI fields
        /// Wired fills under the card, and ten ability icons.
        /// </summary>
        static RectTransform Card(string name, Transform parent)
        {
            RectTransform card = Ui(name, parent);
            Img("Character Portrait", card);
            var display = card.gameObject.AddComponent<CharacterInfoDisplay>().Wired();
            // Wired does not fill array fields, so the icons are set here as a new array of ten
            // images named Ability0 to Ability9.
            display.abilityIcons = new Image[10];
            for (int j = 0; j < display.abilityIcons.Length; j++) display.abilityIcons[j] = Img("Ability" + j, card);
            return card;
        }

        /// <summary>
        /// Builds a 600 by 120 panel with five RoomButtons. building chooses build or upgrade mode,
        /// and wire adds the click listeners for that mode.
        /// </summary>
        static Transform RoomPanel(string name, Transform canvas, bool building, RoomInfoPanelController roomInfo, System.Action<Button> wire)
        {
            RectTransform panel = Ui(name, canvas);
            panel.sizeDelta = new Vector2(600, 120);
            var rpc = panel.gameObject.AddComponent<RoomPanelController>();
            rpc.isRoomBuildingPanel = building;
            rpc.btns = new Transform[5];
            for (int i = 0; i < rpc.btns.Length; i++)
            {
                Button b = Btn(name + "Button" + (i + 1), panel);
                ((RectTransform)b.transform).anchoredPosition = new Vector2(-240 + 120 * i, 0);
                // Added before wire(b) is called, because the wire callbacks use this button's
                // RoomButton as the listener target.
                b.gameObject.AddComponent<RoomButton>();
                wire(b);
                Hover(b.gameObject, roomInfo, "OnMouseOverStart", b.transform, "OnMouseOverEnd");
                rpc.btns[i] = b.transform;
            }
            return panel;
        }

        /// <summary>
        /// Fills the equip panel: an item-button prefab, the panel's own UI fields, item-type tabs,
        /// player slots with item-info hovers, and a start-run button.
        /// </summary>
        static void EquipPanel(RectTransform equip, RectTransform canvas, Transform floatingNumber)
        {
            var epc = equip.gameObject.AddComponent<EquipPanelController>();
            epc.floatingNumberPrefab = (RectTransform)floatingNumber;
            epc.equipmenButtonPrefab = (RectTransform)Host.Prefab("GUI/EquipItemButton", go =>
            {
                go.AddComponent<Image>(); go.AddComponent<Button>(); go.AddComponent<EquipPanelButtonAttributes>();
                foreach (string t in new[] { "NameText", "Value1Text", "Value2Text" }) Txt(t, go.transform);
                foreach (string t in new[] { "IconImage", "Value1Image", "Value2Image" }) Img(t, go.transform);
            }).transform;
            // Item buttons are 300 by 60. The prefab has name and value texts and icon and value
            // images for EquipPanelButtonAttributes.
            epc.equipmenButtonPrefab.sizeDelta = new Vector2(300, 60);
            // This Wired call creates the tabs, slots, button container and scroll bar used in the
            // lines below, so it has to come first.
            epc.Wired(equip);
            epc.buttonContainer.sizeDelta = new Vector2(300, 400);
            epc.scrollBar.gameObject.AddComponent<Scrollbar>();
            foreach (RectTransform tab in new[] { epc.headTab, epc.handTab, epc.torsoTab, epc.footTab, epc.weaponTab })
            {
                Img("Icon", tab);
                // Tab names come from Wired's field names, so "headTab" gives "head", and
                // "weaponTab" gives "weapon", which is passed as "weaponA".
                tab.gameObject.AddComponent<Button>().Wire(epc, "SetItemTypeAsActive", tab.name.Replace("Tab", "") == "weapon" ? "weaponA" : tab.name.Replace("Tab", ""));
            }
            var info = Ui("ItemInfoPanel", canvas).gameObject.AddComponent<ItemInfoPanelController>().Wired();
            // Six slots, counting both weapon slots. Each slot's EquipSlotAttributes shows its
            // item in the slot's own Image and is marked as the player's.
            foreach (Image slot in new[] { epc.headSlot, epc.handSlot, epc.torsoSlot, epc.footSlot, epc.weaponASlot, epc.weaponBSlot })
            {
                var attribs = slot.gameObject.AddComponent<EquipSlotAttributes>();
                attribs.itemIcon = slot;
                attribs.isPlayerSlot = true;
                Hover(slot.gameObject, info, "OnMouseOverStart", slot.transform, "OnMouseOverExit");
            }
            Btn("StartRunButton", equip, GameObject.Find("SimGameControl").GetComponent<SimManager>(), "StartRun");
        }

        /// <summary>
        /// Every name list holds two entries, and there are three building descriptors.
        /// </summary>
        static void BunkerNames(BunkerNameGenerator g)
        {
            g.medicalSirNames = new[] { "Dr. Benevolence", "Dr. Scalpel" };
            g.researchSirNames = new[] { "Dr. Syntax", "Prof. Vector" };
            g.securitySirNames = new[] { "Capt. Graves", "Sgt. Iron" };
            g.officeSirNames = new[] { "Mr. Awkward", "Ms. Memo" };
            g.multiSirNames = new[] { "Lord Ledger", "Baron Bond" };
            g.medicalBuildingNames = new[] { "Asylum", "Ward" };
            g.researchBuildingNames = new[] { "Annex", "Labs" };
            g.securityBuildingNames = new[] { "Barracks", "Armory" };
            g.officeBuildingNames = new[] { "Headquarters", "HighRise" };
            g.multiBuildingNames = new[] { "Branch", "Complex" };
            g.buildingDescriptors = new[] { "East", "West", "Prime" };
        }
    }
}
