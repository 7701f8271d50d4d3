/*
 * Builds the pause screen's UI tree at runtime and wires each submenu controller into a field of
 * PauseScreen, then builds a second settings menu under the title screen that shares the same
 * PauseScreen. Menu<T> is the common builder: it gives a controller its cursor, numbered
 * select-state rows, a List RectTransform and a line generator, and the callers then add or
 * reassign the fields their menu needs. The prefab builders (Row, IconRow, BindingRow) set a fixed
 * child order that the menus index into. PauseMenus reads PauseScr and MapData from the main
 * object, so those components must already be on it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Player
{
    /// <summary>
    /// The pause screen (PauseScreen, driven by PauseScr's pause key) with its menus, and the title
    /// screen's own settings menu (the one with the language row). Persistent-scene objects.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// main must already hold PauseScr and MapData, because both are read with GetComponent,
        /// which returns null when a component is missing.
        /// </summary>
        static void PauseMenus(GameObject main, TitleScreen title)
        {
            // Every submenu below is parented under this root, so they all render through its
            // Canvas.
            GameObject root = UI("PauseScreen", null, typeof(Canvas), typeof(CanvasGroup), typeof(AudioSource), typeof(PauseScreen));
            PauseScreen ps = root.GetComponent<PauseScreen>();
            ps.pauseScr = main.GetComponent<PauseScr>();
            // Settings rows: 0 a button (Apply, Back), 1 an option's title, 2 its value.
            ps.menuPrefabs = new[] { Row("SettingButton"), Row("SettingTitle"), Row("SettingValue", typeof(ManagedFont)) };
            Transform t = root.transform;

            ps.pauseMenuController = Menu<PauseMenuController>("PauseMenu", t, 4);
            ps.inventoryController = Inventory(t);
            // Zero select-state rows, because the key config's rows come from bindingPrefab
            // instead of the fixed Row0..RowN children.
            KeyConfigController kc = Menu<KeyConfigController>("KeyConfig", t, 0);
            kc.bindingPrefab = BindingRow();
            kc.overlay = UI("BindingOverlay", kc.transform, typeof(Image));
            kc.menuButtonPrompt = ButtonPrompt(kc.transform, 4);
            // Menu<T> has already set lineGenerator, so this is a second Lines child for the
            // separate menuLineGenerator field.
            kc.menuLineGenerator = Lines(kc.transform);
            kc.scrollMenuRT.sizeDelta = new Vector2(0, 4 * 64); // five rows, 64 apart, in view
            ps.keyConfigController = kc;
            ps.settingsMenuController = Settings("Settings", t, ps);
            OptionsMenuController om = Menu<OptionsMenuController>("Options", t, 4);
            // The options text rows go into the same List object that Menu<T> created. Four texts
            // match the four select states.
            om.scrollMenu = om.scrollMenuRT.gameObject;
            for (int i = 0; i < 4; i++) UI("Option" + i, om.scrollMenu.transform, typeof(TextMeshProUGUI));
            ps.optionsMenuController = om;
            ps.controlsMenuController = Menu<ControlsMenuController>("Controls", t, 0);
            ArchivesMenuController am = Menu<ArchivesMenuController>("Archives", t, 0);
            // The records list is the List that Menu<T> made, not a new object.
            am.recordsMenuRT = am.scrollMenuRT;
            am.recordObjPrefab = Prefab("ArchiveRow", typeof(RectTransform), typeof(TextMeshProUGUI), typeof(MenuSelectStateTSI));
            am.menuButtonPrompt = ButtonPrompt(am.transform, 3);
            // This reassigns lineGenerator to a new Lines child, replacing the one Menu<T>
            // assigned.
            am.lineGenerator = Lines(am.transform);
            ps.archivesMenuController = am;
            ps.mapMenuController = Map(t, main.GetComponent<MapData>());
            KeyItemsController ki = Menu<KeyItemsController>("KeyItems", t, 0);
            ki.keyItemPrefab = IconRow("KeyItemRow");
            ki.menuButtonPrompt = ButtonPrompt(ki.transform, 3);
            ki.menuLineGenerator = Lines(ki.transform);
            ki.dividerRT = UI<Image>("Divider", ki.transform).rectTransform;
            ps.keyItemsController = ki;
            // Built by hand rather than through Menu<T>: the confirm box has no scrolling list.
            // Its three texts sit under a Texts holder, and its two select states under the box
            // itself.
            GameObject confirm = UI("Confirm", t, typeof(CanvasGroup), typeof(ConfirmMenuController));
            ConfirmMenuController cf = confirm.GetComponent<ConfirmMenuController>();
            cf.menu = UI("Texts", confirm.transform);
            for (int i = 0; i < 3; i++) UI("Text" + i, cf.menu.transform, typeof(TextMeshProUGUI));
            cf.selectRT = Cursor(confirm.transform);
            cf.menuSelectStates = States(confirm.transform, 2);
            ps.confirmMenuController = cf;
            ps.recordsMenuController = Menu<RecordsMenuController>("Records", t, 5);
            AchievementsMenuController ac = Menu<AchievementsMenuController>("Achievements", t, 0);
            // Each achievement row gets two text children, Text0 and Text1, added to the prefab
            // after it is made.
            ac.achievementObjPrefab = Prefab("AchievementRow", typeof(RectTransform), typeof(MenuSelectStateTSI));
            for (int i = 0; i < 2; i++) UI("Text" + i, ac.achievementObjPrefab.transform, typeof(TextMeshProUGUI));
            ac.lineGenerator = Lines(ac.transform);
            ps.achievementsMenuController = ac;
            StatsMenuController sm = Menu<StatsMenuController>("Stats", t, 0);
            // Eleven legacy UI.Text fields named Stat0 to Stat10.
            sm.statTexts = Texts(sm.transform, "Stat", 11);
            ps.statsMenuController = sm;
            // The scrolling menus move their cursor in the scrolled list's coordinates, so it sits in that list.
            foreach (GenericMenuController m in new GenericMenuController[] { kc, am, ac })
            {
                // Only these three menus get a scroll bar. Each bar is a child of its menu, not of
                // the list.
                m.scrollBar = ScrollBar(m.transform);
                // The false argument keeps the cursor's local anchored values instead of
                // preserving its world position, so its offsets read in List space.
                m.selectRT.SetParent(m.scrollMenuRT, false);
            }

            // The title screen's own settings menu, with the rows the pause one leaves out (FPS, Language).
            SettingsMenuController ts = Settings("TitleSettings", title.transform, ps);
            ts.useTitleScreen = true;
            ts.titleScreen = title;
            title.settingsMenu = ts;
        }

        static SettingsMenuController Settings(string name, Transform parent, PauseScreen ps)
        {
            // Zero fixed rows; the settings rows are built from ps.menuPrefabs.
            SettingsMenuController s = Menu<SettingsMenuController>(name, parent, 0);
            s.pauseScreenReference = ps;
            // The arrow has its own CanvasGroup, so it can be faded separately from the menu.
            s.arrowRT = (RectTransform)UI("Arrow", s.transform, typeof(CanvasGroup)).transform;
            s.menuLineGenerator = Lines(s.transform);
            return s;
        }

        /// <summary>A pause submenu: its cursor, rows with select states, a scrolling list and lines.</summary>
        static T Menu<T>(string name, Transform parent, int rows) where T : GenericMenuController
        {
            // The CanvasGroup lets the whole submenu be shown or hidden as one.
            GameObject go = UI(name, parent, typeof(CanvasGroup), typeof(T));
            T m = go.GetComponent<T>();
            // The cursor is created before the rows, so it is the menu's first child.
            m.selectRT = Cursor(go.transform);
            m.menuSelectStates = States(go.transform, rows);
            m.scrollMenuRT = (RectTransform)UI("List", go.transform).transform;
            m.lineGenerator = Lines(go.transform);
            return m;
        }

        /// <summary>A cursor bouncing its icon (child 0): MenuCursorTSI in the pause menus, else the given kind.</summary>
        static RectTransform Cursor(Transform parent, System.Type kind = null)
        {
            // With kind null this adds MenuCursorTSI, which Inventory later fetches with
            // GetComponent<MenuCursorTSI>. Passing another kind would make that lookup find
            // nothing.
            GameObject c = UI("Cursor", parent, kind ?? typeof(MenuCursorTSI));
            UI("Icon", c.transform, typeof(Image));
            return (RectTransform)c.transform;
        }

        static MenuSelectStateTSI[] States(Transform parent, int n)
        {
            var s = new MenuSelectStateTSI[n];
            for (int i = 0; i < n; i++)
            {
                s[i] = UI("Row" + i, parent, typeof(TextMeshProUGUI), typeof(MenuSelectStateTSI)).GetComponent<MenuSelectStateTSI>();
                // Rows stack downward 64 apart. For example, Row3 sits at y = -3 * 64 = -192.
                s[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -64 * i);
            }
            return s;
        }

        /// <summary>A scroll bar: its track (400 high) and the thumb MenuScrollBar sizes and moves.</summary>
        static MenuScrollBar ScrollBar(Transform parent)
        {
            GameObject bar = UI("ScrollBar", parent, typeof(CanvasGroup), typeof(MenuScrollBar));
            ((RectTransform)bar.transform).sizeDelta = new Vector2(32, 400);
            MenuScrollBar sb = bar.GetComponent<MenuScrollBar>();
            // The thumb is the bar's only child. MenuScrollBar is handed the thumb, not the 32 by
            // 400 track.
            sb.scrollbar = (RectTransform)UI("Thumb", bar.transform, typeof(Image)).transform;
            return sb;
        }

        static Text[] Texts(Transform parent, string name, int n)
        {
            var texts = new Text[n];
            // The generic UI overload returns the component itself. Children are named name0 to
            // name(n-1).
            for (int i = 0; i < n; i++) texts[i] = UI<Text>(name + i, parent);
            return texts;
        }

        static MenuLineGenerator Lines(Transform parent)
        {
            MenuLineGenerator g = UI<MenuLineGenerator>("Lines", parent);
            g.linePrefab = Prefab("Line", typeof(RectTransform), typeof(Image));
            return g;
        }

        static GameObject Row(string name, params Type[] more)
        {
            // Every row prefab has a RectTransform, a TextMeshProUGUI and a MenuSelectStateTSI.
            // Extra types are added after these, such as ManagedFont on SettingValue.
            GameObject p = Prefab(name, typeof(RectTransform), typeof(TextMeshProUGUI), typeof(MenuSelectStateTSI));
            foreach (Type t in more) p.AddComponent(t);
            return p;
        }

        /// <summary>A list row: child 0 its icon, child 1 its text (item lists).</summary>
        static GameObject IconRow(string name)
        {
            GameObject p = Prefab(name, typeof(RectTransform), typeof(MenuSelectStateTSI));
            UI("Icon", p.transform, typeof(Image));
            UI("Text", p.transform, typeof(TextMeshProUGUI));
            return p;
        }

        /// <summary>A key config row: child 0 the binding (key cap image and its label), child 1 the action's name.</summary>
        static GameObject BindingRow()
        {
            // The RectTransform comes from the Prefab call, so the row is laid out like a UI
            // element even though it is not under a canvas.
            GameObject p = Prefab("BindingRow", typeof(RectTransform));
            GameObject b = UI("Binding", p.transform);
            GameObject cap = UI("Cap", b.transform, typeof(Image));
            UI("Label", cap.transform, typeof(TextMeshProUGUI));
            // The select state sits on the Name text, not on the row root or the binding.
            UI("Name", p.transform, typeof(TextMeshProUGUI), typeof(MenuSelectStateTSI));
            return p;
        }

        /// <summary>The row of button prompts at a menu's foot (n of them, each on its action's key).</summary>
        static MenuButtonPrompt ButtonPrompt(Transform parent, int n)
        {
            MenuButtonPrompt mb = UI("ButtonPrompt", parent, typeof(CanvasGroup), typeof(Image), typeof(MenuButtonPrompt)).GetComponent<MenuButtonPrompt>();
            // The text prefab is typed as TextMeshProUGUI and the image prefab as Image, so copies
            // are made from those components.
            mb.textPrefab = Prefab("PromptText", typeof(RectTransform), typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            GameObject icon = Prefab("PromptIcon", typeof(RectTransform), typeof(Image));
            // The icon prefab carries a label child for the key's text on top of the image.
            UI("Label", icon.transform, typeof(TextMeshProUGUI));
            mb.imagePrefab = icon.GetComponent<Image>();
            // The table has eight entries, so n must be at most 8. A menu takes the first n: with
            // n = 3 it gets Confirm, Cancel and Up; with n = 8 it gets all of them, Confirm and
            // Cancel twice.
            Controller.Keys[] keys = { Controller.Keys.Confirm, Controller.Keys.Cancel, Controller.Keys.Up, Controller.Keys.Down,
                Controller.Keys.Left, Controller.Keys.Right, Controller.Keys.Confirm, Controller.Keys.Cancel };
            mb.buttonPrompts = new MenuButtonPrompt.MenuButtonPromptPair[n];
            // textReference starts empty for every prompt.
            for (int i = 0; i < n; i++) mb.buttonPrompts[i] = new MenuButtonPrompt.MenuButtonPromptPair { button = keys[i], textReference = "" };
            return mb;
        }

        /// <summary>The inventory page: equip slots (3 active, 2 passive) as collection 0, the item list as 1.</summary>
        static InventoryController Inventory(Transform parent)
        {
            GameObject go = UI("Inventory", parent, typeof(CanvasGroup), typeof(AudioSource), typeof(InventoryController));
            InventoryController ic = go.GetComponent<InventoryController>();
            // The inventory is the only menu here that uses all eight prompts.
            ic.menuButtonPrompt = ButtonPrompt(go.transform, 8);
            GameObject page = UI("Page", go.transform, typeof(CanvasGroup), typeof(InventoryPage));
            InventoryPage ip = page.GetComponent<InventoryPage>();
            ip.scrollTransform = (RectTransform)UI("List", page.transform).transform;
            ip.scrollBar = ScrollBar(page.transform);
            ip.itemPrefab = IconRow("ItemRow");
            ip.lineGenerator = Lines(page.transform);
            // Three title texts, each a direct child of the page.
            ip.titleTexts = new TMP_Text[3];
            for (int i = 0; i < 3; i++) ip.titleTexts[i] = UI<TextMeshProUGUI>("Title" + i, page.transform);
            ip.equipmentTexts = new TMP_Text[5];
            ip.equipmentIcons = new Image[5];
            // Slots 0 to 2 are the active equipment and slots 3 and 4 the passive. Each slot holds
            // an icon and a text, stored at the same index in equipmentIcons and equipmentTexts.
            var slots = new MenuSelectStateTSI[5];
            for (int i = 0; i < 5; i++)
            {
                GameObject slot = UI("Slot" + i, page.transform, typeof(MenuSelectStateTSI));
                slots[i] = slot.GetComponent<MenuSelectStateTSI>();
                ip.equipmentIcons[i] = UI<Image>("Icon", slot.transform);
                ip.equipmentTexts[i] = UI<TextMeshProUGUI>("Text", slot.transform);
            }
            // The first cursor is stored as selectCursor and reused as collection 0's cursor. The
            // item list gets its own second cursor.
            ip.selectCursor = Cursor(page.transform).GetComponent<MenuCursorTSI>();
            // The item collection starts with zero select states.
            ip.menuCollections = new[]
            {
                new MenuCollection { isEquipMenu = true, menuSelectStates = slots, cursor = ip.selectCursor },
                new MenuCollection { menuSelectStates = new MenuSelectStateTSI[0], cursor = Cursor(page.transform).GetComponent<MenuCursorTSI>() }
            };
            ic.inventoryMenu = ip;
            return ic;
        }

        static MapMenuController Map(Transform parent, MapData data)
        {
            MapMenuController m = Menu<MapMenuController>("Map", parent, 0);
            // The four objects nest inside one another: MapParent, then MapZoom, then MapTiles,
            // then Marker. Moving or scaling an outer object therefore carries the marker with the
            // tiles.
            m.mapParent = UI("MapParent", m.transform);
            m.mapZoom = UI("MapZoom", m.mapParent.transform);
            m.mapTiles = UI("MapTiles", m.mapZoom.transform, typeof(CanvasGroup));
            m.mapMarker = UI("Marker", m.mapTiles.transform, typeof(Image));
            m.mapTilePrefab = Prefab("MapTile", typeof(RectTransform), typeof(Image));
            // The text overlay is a child of the menu itself, so the map's zoom does not scale it.
            m.textOverlay = UI("TextOverlay", m.transform);
            m.mapData = data;
            return m;
        }
    }
}
