/*
 * Builds the "Persistent" scene: the objects are created in a fixed order, then wired into MainScr
 * and into one another. GameHUD, PlayerObject and CameraRig run first and hand back their roots.
 * The Main object then gathers the global components, and its fields are filled with those roots
 * and with screens, clips and fonts built by the helpers below. Later steps reach earlier objects
 * through fields, GetComponent or GameObject.Find by name. The partial-class calls at the end
 * (WorldPersistent, ItemPersistent, HUDPersistent) rely on the HUD, dialogue UI and player already
 * existing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.PostProcessing;
using UnityStandardAssets.ImageEffects;
using TMPro;

namespace Player
{
    /// <summary>
    /// "Persistent": the objects that live for the whole game (MainScr's globals, the player, the
    /// camera rig, the HUD, the title/loading/game over screens, the music and the companion NPCs).
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// Beyond Awake/Start timing, later steps here read what earlier ones built: ItemPersistent
        /// needs the answer prefab set by DialogueUI, and HUDPersistent needs the ItemHUD and
        /// HUDMain from GameHUD, so moving a call above its source leaves it reading an unset field
        /// or a missing component.
        /// </summary>
        static void Persistent()
        {
            // Creation order is Awake/Start order: ItemHUD publishes MainScr.ItemHudObj in its Start,
            // which the player's Start reads.
            GameObject hud = GameHUD();
            GameObject player = PlayerObject();
            // The rig is returned and its two cameras come back through the out parameters, so
            // MainScr can hold all three.
            GameObject camMother = CameraRig(out Camera mainCam, out Camera perspCam);
            // The global components share this one object, so the later GetComponent calls for
            // DialogueManager and MapData all fetch from it.
            GameObject main = Obj("Main", null, typeof(AudioSource), typeof(MainScr), typeof(DialogueManager), typeof(MapData),
                typeof(DeltaTimeGetter), typeof(PauseScr), typeof(PlaytimeCounter), typeof(FogParticleManager), typeof(GameRes));
            MainScr ms = main.GetComponent<MainScr>();
            ms.player = player;
            ms.camMother = camMother;
            ms.mainCamera = mainCam;
            ms.perspectiveCamera = perspCam;
            ms.gameHUD = hud;
            ms.titleScreen = TitleScreenObject();
            ms.loadingScreen = LoadingScreenObject();
            ms.gameOverScreen = GameOverScreenObject();
            ms.musicController = Obj("MusicController", null, typeof(AudioSource), typeof(MusicController));
            // The source array gets a single slot; its element is not assigned here.
            ms.musicController.GetComponent<MusicController>().source = new AudioSource[1];
            ms.mapSelector = MapSelector();
            ms.stringFiles = new[] { Data("strings_en.xml") };
            // Sixteen placeholder clips are made as "sfx0" to "sfx15", and then the first two are
            // renamed: index 0 becomes "shopbuy" and index 1 "sndDenied", while, for example,
            // index 5 stays "sfx5".
            ms.generalSFX = new AudioClip[16];
            for (int i = 0; i < ms.generalSFX.Length; i++) ms.generalSFX[i] = BlankClip("sfx" + i);
            ms.generalSFX[0].name = "shopbuy";
            ms.generalSFX[1].name = "sndDenied";
            // The array is sized from the Voice enum, so each enum position has a clip, named
            // "voice" plus its index.
            ms.voices = new AudioClip[Enum.GetValues(typeof(Voice)).Length];
            for (int i = 0; i < ms.voices.Length; i++) ms.voices[i] = BlankClip("voice" + i);
            // A single "EN" pairing of a UI font and a TMP font asset, each with three material
            // presets indexed 0 to 2.
            ms.languageFonts = new[] { new LanguageFontPair { language = "EN", font = new Font("Placeholder"), tmpFont = (TMP_FontAsset)Blank(typeof(TMP_FontAsset), "Placeholder"), materialPresets = new[] { BlankMaterial("preset0"), BlankMaterial("preset1"), BlankMaterial("preset2") } } };
            main.GetComponent<MapData>().mapDataFile = Data("map.txt");
            // Dialogue has a canvas of its own: cutscenes hide the HUD (BaseCutscene.CheckSkip) while their lines show.
            DialogueUI(main.GetComponent<DialogueManager>(), UI("DialogueCanvas", null, typeof(Canvas)).transform);
            Fran();
            DialoguePersistent();
            // Four after-image objects named AfterImage1 to AfterImage4 are looked up right away
            // by those exact names; GameObject.Find only returns active objects, so these names
            // must stay unique and the objects active at this point.
            for (int i = 1; i <= 4; i++) Obj("AfterImage" + i, null, typeof(AfterImage));
            Platformer3D p3d = player.GetComponent<Platformer3D>();
            p3d.gc = GameObject.Find("AfterImage1").GetComponent<AfterImage>();
            p3d.gc2 = GameObject.Find("AfterImage2").GetComponent<AfterImage>();
            p3d.gc3 = GameObject.Find("AfterImage3").GetComponent<AfterImage>();
            p3d.gc4 = GameObject.Find("AfterImage4").GetComponent<AfterImage>();
            // The pause menus get the title screen's component taken from the object MainScr now
            // holds.
            PauseMenus(main, ms.titleScreen.GetComponent<TitleScreen>());
            StoreServices();
            // The map overlay is parented under the HUD and given this same MapData, whose map
            // file was set above.
            WorldPersistent(hud, main.GetComponent<MapData>());
            // This must follow DialogueUI, because it adds select states to dm.answerPrefab.
            ItemPersistent(p3d, main.GetComponent<DialogueManager>());
            // This runs last because it looks up the ItemHUD built in GameHUD and the HUDMain on
            // the HUD root.
            HUDPersistent(hud, p3d);
        }

        /// <summary>Fran, the companion NPC the loading code sends home (MainScr.NPCFranObj).</summary>
        static void Fran()
        {
            // Fran is parked 1000 units below the origin, out of any room, until code moves her.
            GameObject f = Obj("Fran", null, new Vector3(0, -1000, Z), typeof(Animator), typeof(AudioSource), typeof(FranNPCProperties));
            FranNPCProperties p = f.GetComponent<FranNPCProperties>();
            p.model = Obj("Model", f.transform);
            p.CrossObj = Obj("Cross", f.transform);
            // The assist attack is kept as a prefab, not placed in the scene.
            p.AssistAttackPrefab = Prefab("FranAssistAttack");
        }

        /// <summary>A face mesh: a renderer with four materials (base, mouth, brow, eyes) and its FaceAnimation.</summary>
        static GameObject Face(string name, Transform parent)
        {
            // The order of the four materials gives each one its submesh slot: 0 base, 1 mouth, 2
            // brow, 3 eyes.
            GameObject f = Obj(name, parent, typeof(MeshRenderer));
            f.GetComponent<MeshRenderer>().sharedMaterials = new[] { BlankMaterial("face"), BlankMaterial("mouth"), BlankMaterial("brow"), BlankMaterial("eyes") };
            f.AddComponent<FaceAnimation>();
            return f;
        }

        static GameObject PlayerObject()
        {
            // The player starts 1000 below and at z -100, away from the rooms until something
            // places it.
            GameObject p = Obj("Player", null, new Vector3(0, -1000, -100), typeof(CharacterController), typeof(Animator), typeof(AudioSource),
                typeof(AudioSourcePooler), typeof(AnimMovement), typeof(PlayerScr), typeof(Platformer3D));
            p.tag = "Player";
            CharacterController cc = p.GetComponent<CharacterController>();
            // Platformer3D's standing size (ccBaseheight), feet at the object's origin: a loaded game places the player without DefaultStats.
            cc.height = 1.9f;
            // The center is half the height, so the capsule runs from 0.95 - 0.95 = 0 at the feet
            // to 1.9 at the top.
            cc.center = new Vector3(0f, 0.95f, 0f);
            cc.radius = 0.4f;
            Platformer3D p3d = p.GetComponent<Platformer3D>();
            // Tuning as the debug key's "gravity mode 1" sets it (the world's gravity is 30 too).
            p3d.playerAirGravity = p3d.playerGroundGravity = 30f;
            p3d.jumpForce = 12.5f;
            p3d.model = Obj("Model", p.transform);
            p3d.Mesh_Semilla = Obj("Mesh_Semilla", p3d.model.transform);
            p3d.Mesh_Almu = Obj("Mesh_Almu", p3d.model.transform);
            // Each body mesh gets its own face: FaceInstance under Semilla and FaceInstance2 under
            // Almu.
            p3d.FaceInstance = Face("Face_Semilla", p3d.Mesh_Semilla.transform);
            p3d.FaceInstance2 = Face("Face_Almu", p3d.Mesh_Almu.transform);
            p3d.RHandBone = Obj("RHand", p3d.model.transform).transform;
            p3d.LHandBone = Obj("LHand", p3d.model.transform).transform;
            p3d.shieldFX1 = Obj("ShieldFX1", p.transform, typeof(ParticleSystem), typeof(ParusheeShieldManager)).GetComponent<ParticleSystem>();
            p3d.BuffParticle1 = Obj("BuffFX1", p.transform, typeof(ParticleSystem), typeof(BuffParticleControl)).GetComponent<BuffParticleControl>();
            p3d.BuffParticle2 = Obj("BuffFX2", p.transform, typeof(ParticleSystem), typeof(BuffParticleControl)).GetComponent<BuffParticleControl>();
            PlayerScr ps = p.GetComponent<PlayerScr>();
            // The scabbard bone is the model root itself, not a separate bone object.
            ps.ScabbardBone = p3d.model.transform;
            ps.WeaponPrefab = new[] { Prefab("Weapon0"), Prefab("Weapon1") };
            ps.ScabbardPrefab = Prefab("Scabbard");
            // This fills 41 attack slots: indices listed in Shots become flying shots and every
            // other index becomes a melee slash.
            PlayerAttacks(p3d);
            return p;
        }

        static GameObject CameraRig(out Camera mainCam, out Camera perspCam)
        {
            // The rig starts at z -110, 10 units further along -z than the player's starting z of
            // -100.
            GameObject rig = Obj("CamMother", null, new Vector3(0, 0, -110), typeof(CameraScript2D), typeof(CameraScript));
            GameObject border = Obj("CameraBorder", null, typeof(CameraBorder));
            CameraBorder cb = border.GetComponent<CameraBorder>();
            cb.left = Obj("Left", border.transform, typeof(MeshRenderer)).transform;
            cb.right = Obj("Right", border.transform, typeof(MeshRenderer)).transform;
            cb.top = Obj("Top", border.transform, typeof(MeshRenderer)).transform;
            cb.bottom = Obj("Bottom", border.transform, typeof(MeshRenderer)).transform;
            // The border is its own root object, linked to the rig only through this field.
            rig.GetComponent<CameraScript2D>().cameraBorder = cb;
            GameObject cam = Obj("MainCamera", rig.transform, typeof(Camera), typeof(PostProcessingBehaviour), typeof(BlurOptimized), typeof(ForestFog), typeof(GameBrightness));
            cam.tag = "MainCamera";
            // The screen's material asset holds the neutral brightness, 0.7 + 50 * 0.2 * 0.04, until settings set it.
            cam.GetComponent<GameBrightness>().mat = BlankMaterial("GameBrightness");
            // With the default setting of 50, 50 * 0.2 = 10 and 10 * 0.04 = 0.4, plus 0.7 gives
            // the 1.1 written here.
            cam.GetComponent<GameBrightness>().mat.SetFloat("_Brightness", 1.1f);
            mainCam = cam.GetComponent<Camera>();
            mainCam.orthographic = true;
            // Orthographic size is half the view's height, so the main camera shows 9 world units
            // top to bottom.
            mainCam.orthographicSize = 4.5f;
            // The second camera keeps Unity's default perspective projection.
            perspCam = Obj("PerspectiveCamera", rig.transform, typeof(Camera), typeof(PostProcessingBehaviour)).GetComponent<Camera>();
            return rig;
        }

        static GameObject GameHUD()
        {
            // The HUD is built first of all Persistent's objects; see the creation-order note at
            // the top of Persistent.
            GameObject hud = UI("GameHUD", null, typeof(Canvas), typeof(CanvasGroup), typeof(HUDMain));
            HUDMain h = hud.GetComponent<HUDMain>();
            h.canvasRect = (RectTransform)hud.transform;
            h.parentObj = UI("DamageNumbers", hud.transform);
            h.textPrefab = Prefab("DamageText", typeof(RectTransform), typeof(Text), typeof(Outline), typeof(HUDFx));
            // Only the tutorial message is stored on HUDMain; the input box prompt after it is
            // kept in no field here.
            h.tutorialMessage = Prompt<TutorialMessage>("TutorialMessage", hud.transform);
            Prompt<InputBoxPrompt>("InputBoxPrompt", hud.transform);
            UI("AreaName", hud.transform, typeof(Text), typeof(AreaNamesScr));
            Transform cut = UI("CutsceneCanvas", null, typeof(Canvas)).transform; // stays up while cutscenes hide the HUD
            UI("CutsceneBlackScreen", cut, typeof(Image), typeof(CutsceneBlackScreen));
            UI("CutsceneLetterBox", cut, typeof(CutsceneLetterBox));
            UI("CutsceneSkipPrompt", cut, typeof(CanvasGroup), typeof(CutsceneSkipPrompt));
            UI("DateLocation", hud.transform, typeof(CanvasGroup), typeof(Text), typeof(DateLocationScr));
            UI("BossHPBar", hud.transform, typeof(CanvasGroup), typeof(BossHPBarScr));
            UI("BossName", hud.transform, typeof(Text), typeof(BossNamesScr));
            UI("BossDefeated", hud.transform, typeof(Text), typeof(BossDefeatedMsg));
            UI("Money", hud.transform, typeof(Text), typeof(MoneyDisplay));
            UI("SaveNotification", hud.transform, typeof(CanvasGroup), typeof(Text), typeof(SaveNotificationScr));
            UI("StaffRoll", hud.transform, typeof(CanvasGroup), typeof(StaffRoll));
            UI("FranChatNotification", hud.transform, typeof(AudioSource), typeof(FranChatNotification));
            GameObject chat = UI("FranChat", hud.transform);
            UI("Background", chat.transform, typeof(Image));
            UI("Text", chat.transform, typeof(TextMeshProUGUI));
            UI("Icon", chat.transform, typeof(Image));
            chat.AddComponent<FranChat>();
            GameObject notes = UI("ItemNotification", hud.transform, typeof(AudioSource));
            UI("Icon", notes.transform, typeof(Image));
            UI("Text", notes.transform, typeof(Text));
            notes.AddComponent<ItemNotifications>();
            // Each passive slot pairs an icon with a text at the same index, 0 to 2.
            GameObject items = UI("ItemHUD", hud.transform, typeof(CanvasGroup), typeof(ItemHUD));
            ItemHUD ih = items.GetComponent<ItemHUD>();
            ih.passiveIcons = new[] { UI<Image>("Passive0", items.transform), UI<Image>("Passive1", items.transform), UI<Image>("Passive2", items.transform) };
            ih.passiveItems = new[] { UI<Text>("PassiveText0", items.transform), UI<Text>("PassiveText1", items.transform), UI<Text>("PassiveText2", items.transform) };
            return hud;
        }

        /// <summary>A button prompt box: child 0 the box (Image, layout), then its text and icon.</summary>
        static T Prompt<T>(string name, Transform parent) where T : Component
        {
            // Shared by each prompt type: the box is child 0 of the prompt and holds the prompt
            // text, the button icon and the button text, handed to the component through Set with
            // those field names.
            GameObject go = UI(name, parent, typeof(CanvasGroup));
            GameObject box = UI("Box", go.transform, typeof(Image), typeof(HorizontalLayoutGroup));
            T c = go.AddComponent<T>();
            Set(c, "promptText", UI<TextMeshProUGUI>("PromptText", box.transform));
            Set(c, "buttonIcon", UI<Image>("ButtonIcon", box.transform));
            Set(c, "buttonText", UI<TextMeshProUGUI>("ButtonText", box.transform));
            return c;
        }

        static void DialogueUI(DialogueManager dm, Transform hud)
        {
            // Despite its name, the hud parameter is the dialogue canvas passed in by Persistent,
            // so boxes, answers and the button prompt all live there.
            dm.parentObject = UI("DialogueBoxes", hud);
            dm.answerParentObject = UI("DialogueAnswers", hud);
            dm.prefab = DialogueBoxPrefab("DialogueBox");
            // The normal and dynamic boxes are built by the same helper, so they share one layout.
            dm.dynamicPrefab = DialogueBoxPrefab("DynamicDialogueBox");
            dm.answerPrefab = DialogueAnswerPrefab();
            dm.menuButtonPrompt = UI("MenuButtonPrompt", hud, typeof(CanvasGroup), typeof(MenuButtonPrompt)).GetComponent<MenuButtonPrompt>();
        }

        /// <summary>A dialogue box: its graphic, speaker plate, tail, corner sign, answer box and a letter prefab.</summary>
        static DialogueBox DialogueBoxPrefab(string name)
        {
            GameObject go = Prefab(name, typeof(RectTransform), typeof(CanvasGroup), typeof(AudioSource), typeof(DialogueBox));
            DialogueBox b = go.GetComponent<DialogueBox>();
            b.BoxGraphic = UI("Box", go.transform, typeof(Image), typeof(DialogueBoxGraphic)).GetComponent<DialogueBoxGraphic>();
            GameObject plate = UI("SpeakerPlate", go.transform, typeof(Image));
            b.speaker = UI("Speaker", plate.transform, typeof(Text), typeof(DialogueBoxSpeaker)).GetComponent<DialogueBoxSpeaker>();
            b.BoxTail = UI("Tail", go.transform, typeof(Image));
            b.corner_sign = UI("CornerSign", go.transform, typeof(Image));
            b.letters = UI("Letters", go.transform);
            b.BoxAnswer = UI("Answers", go.transform, typeof(Image), typeof(DialogueBoxAnswer)).GetComponent<DialogueBoxAnswer>();
            // There are two letter prefabs, one with a legacy Text and one with a TextMeshProUGUI,
            // each with its own DialogueChar2.
            b.prefab = Prefab("Letter", typeof(RectTransform), typeof(Text), typeof(AudioSource), typeof(DialogueChar2)).GetComponent<DialogueChar2>();
            b.tmpPrefab = Prefab("TMPLetter", typeof(RectTransform), typeof(TextMeshProUGUI), typeof(AudioSource), typeof(DialogueChar2)).GetComponent<DialogueChar2>();
            b.letterDelay = 2;
            return b;
        }

        static GameObject TitleScreenObject()
        {
            GameObject go = UI("TitleScreen", null, typeof(Canvas), typeof(CanvasGroup), typeof(AudioSource), typeof(TitleScreen));
            TitleScreen ts = go.GetComponent<TitleScreen>();
            // The options are spaced 40 units apart downward: Continue sits at y 0 and Quit at y
            // -160.
            string[] options = { "Continue", "NewGame", "LoadGame", "Settings", "Quit" };
            ts.optionTexts = new Text[options.Length];
            for (int i = 0; i < options.Length; i++)
            {
                ts.optionTexts[i] = UI<Text>(options[i], go.transform);
                ts.optionTexts[i].transform.localPosition = new Vector3(0, -40 * i, 0);
            }
            GameObject slots = UI("Slots", go.transform, typeof(CanvasGroup));
            ts.slotGroup = slots.GetComponent<CanvasGroup>();
            // There are three save slots, each a Text under the Slots group that is stored as its
            // CanvasGroup.
            ts.slotTexts = new Text[3];
            for (int i = 0; i < 3; i++) ts.slotTexts[i] = UI<Text>("Slot" + i, slots.transform);
            ts.cursor = (RectTransform)UI("Cursor", go.transform, typeof(Image)).transform;
            ts.sfx = new[] { BlankClip("title_move"), BlankClip("title_confirm"), BlankClip("title_cancel") };
            // The title screen's music is song 3, while ChurchA uses 1 and ChurchC 2.
            ts.titleBGM = 3;
            ts.brightnessSetup = BrightnessSetup();
            return go;
        }

        /// <summary>The first-launch brightness prompt New Game opens: child 0 its text, child 1 the
        /// slider's background holding the slider; sfx 0 step, 1 confirm.</summary>
        static FirstBrightnessSetup BrightnessSetup()
        {
            // The prompt gets a canvas of its own with no parent; only the TitleScreen field links
            // it.
            GameObject go = UI("BrightnessSetup", null, typeof(Canvas), typeof(AudioSource), typeof(FirstBrightnessSetup));
            UI("Text", go.transform, typeof(TextMeshProUGUI));
            GameObject bg = UI("SliderBG", go.transform, typeof(Image));
            UI("Slider", bg.transform, typeof(Image));
            FirstBrightnessSetup b = go.GetComponent<FirstBrightnessSetup>();
            b.sfx = new[] { BlankClip("brightness_step"), BlankClip("brightness_confirm") };
            return b;
        }

        static GameObject LoadingScreenObject()
        {
            GameObject go = UI("LoadingScreen", null, typeof(Canvas));
            UI("Background", go.transform, typeof(Image));
            UI("Text", go.transform, typeof(Text));
            // LoadingScreen is added after its Background and Text children are created.
            go.AddComponent<LoadingScreen>();
            return go;
        }

        static GameObject GameOverScreenObject()
        {
            GameObject go = UI("GameOverScreen", null, typeof(Canvas), typeof(CanvasGroup));
            GameObject menu = UI("Menu", go.transform);
            // GameOverScreen moves its own object as the cursor, 64 units down an option from where it starts.
            RectTransform cursor = Cursor(go.transform, typeof(MenuCursor));
            // The cursor starts 64 units left of the menu's center.
            cursor.localPosition = new Vector3(-64, 0, 0);
            cursor.gameObject.AddComponent<AudioSource>();
            // GameOverScreen sits on the cursor object itself; its parent field points back to the
            // whole screen so it can show or hide it.
            GameOverScreen g = cursor.gameObject.AddComponent<GameOverScreen>();
            g.parent = go;
            g.background = UI<Image>("Background", menu.transform);
            g.textObj = new Text[4];
            // Id 0 is the title line; ids 1 to 3 label the three options in the order of their
            // select states.
            string[] ids = { "ui_gameover", "title_continue", "menu_return_title", "title_quit" };
            for (int i = 0; i < 4; i++)
            {
                g.textObj[i] = UI<Text>("Option" + i, menu.transform);
                g.textObj[i].gameObject.AddComponent<XmlToString>().xmlId = ids[i];
            }
            // Text 0 the title, then the options Continue, Title, Quit, each with a light its select state shows.
            g.textObj[0].transform.localPosition = new Vector3(0, 128, 0);
            g.menuSelectStates = new MenuSelectState[3];
            for (int i = 0; i < 3; i++)
            {
                // The options are placed at y 0, -64 and -128 below the title at 128, and option i
                // uses select state i.
                g.textObj[i + 1].transform.localPosition = new Vector3(0, -64 * i, 0);
                g.menuSelectStates[i] = UI("Light", g.textObj[i + 1].transform, typeof(Image), typeof(CanvasGroup), typeof(MenuSelectState)).GetComponent<MenuSelectState>();
                g.menuSelectStates[i].useCanvasGroup = true;
            }
            g.menuLineGenerator = UI<MenuLineGenerator>("Lines", menu.transform);
            g.menuLineGenerator.linePrefab = Prefab("Line", typeof(RectTransform), typeof(Image));
            go.SetActive(false); // Platformer3D shows it when the player dies
            return go;
        }

        static GameObject MapSelector()
        {
            // The debug map picker is a root object that MainScr holds as mapSelector.
            GameObject go = UI("MapSelector", null, typeof(Text), typeof(DebugMapSelector));
            DebugMapSelector d = go.GetComponent<DebugMapSelector>();
            d.background = UI<Image>("Background", go.transform);
            d.selectionBar = UI<Image>("SelectionBar", go.transform);
            return go;
        }
    }
}
