using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Talking and cutscenes. ChurchA opens with the church intro cutscene (FranIntroCutsceneB, flag
    /// 91) on the point New Game arrives at, and holds a warp gate (LibraryWarpNPC, a Yes/No question
    /// whose Yes loads ChurchB). ChurchB holds a cameo NPC with a question (talvelixNPC) and a relic
    /// that sets flag 242 through DialogueSetFlag (DoubleJumpNPC).
    /// </summary>
    public static partial class Scenes
    {
        public static readonly Vector3 ChurchBArrival = new Vector3(2f, 0f, Z);
        /// <summary>Where New Game's player lands: FirstBrightnessSetup.StartIntroCutscene's spawn_pos on the floor.</summary>
        public static readonly Vector3 ChurchAArrival = new Vector3(1f, 0f, Z);

        static void DialogueA()
        {
            IntroCutscene();
            LibraryWarpNPC gate = Npc<LibraryWarpNPC>("WarpGate", new Vector3(15.5f, 0f, Z), new Vector3(1f, 2f, 4f), "prompt_01");
            gate.customWarpGate = true;
            gate.stringWarpLocation = "sys_dia14";
            gate.sceneName = "ChurchB";
            gate.warpPos = ChurchBArrival;
        }

        static void ChurchB()
        {
            Room("ChurchB", 1, 1, "area_church");
            Obj("SpawnPoint", null, ChurchBArrival + Vector3.up);
            talvelixNPC t = Npc<talvelixNPC>("Cameo", new Vector3(8f, 0f, Z), new Vector3(2f, 2f, 4f), "prompt_01");
            t.model = t.ModelObj;
            DoubleJumpNPC r = Npc<DoubleJumpNPC>("Relic", new Vector3(12f, 0f, Z), new Vector3(2f, 2f, 4f), "prompt_01");
            r.SpiralFX = Obj("SpiralFX", r.transform, typeof(ParticleSystem));
            r.SpiralFX.SetActive(false);
        }

        /// <summary>The intro's trigger over the arrival point, its camera marks and the church
        /// ambience it silences by name while it plays; it leaves the player on the arrival point.</summary>
        static void IntroCutscene()
        {
            GameObject go = Obj("IntroCutscene", null, ChurchAArrival, typeof(BoxCollider), typeof(AudioSource), typeof(FranIntroCutsceneB));
            GroundTrigger(go, new Vector3(3f, 3f, 4f));
            FranIntroCutsceneB c = go.GetComponent<FranIntroCutsceneB>();
            c.PlayerPosRef = Obj("PlayerPos", go.transform);
            c.FranPosRef = Obj("FranPos", go.transform, new Vector3(5f, 0f, 0f));
            c.Cam0FinalPos = Obj("Cam0FinalPos", go.transform, new Vector3(4f, 2f, 0f));
            c.CamPos = new GameObject[6];
            for (int i = 0; i < c.CamPos.Length; i++) c.CamPos[i] = Obj("CamPos" + i, go.transform, new Vector3(i, 2f, 0f));
            c.AudioSourcesToDisable = new AudioSource[3];
            c.PlaySounds = new PlaySound[2];
            c.ObjectsToDisable = new GameObject[1];
            foreach (string wall in new[] { "BurntWitch_Wall (Z -99)", "BurntWitch_Wall (Z -99) (1)" })
                Obj(wall, null, new Vector3(8f, 4f, -99f), typeof(AudioSource), typeof(PlaySound)).GetComponent<PlaySound>().SFX = BlankClip("fire");
            Obj("Church Interior Particles FX(Clone)", null, new Vector3(8f, 4f, Z), typeof(ParticleSystem));
        }

        /// <summary>The answer box DialogueQuestion takes from the manager's pool: a row text prefab,
        /// its tail, a separator line and a coin row kept hidden for copies, and its cursor.</summary>
        static DialogueBoxAnswer DialogueAnswerPrefab()
        {
            GameObject go = Prefab("DialogueAnswer", typeof(RectTransform), typeof(Image), typeof(AudioSource), typeof(DialogueBoxAnswer));
            DialogueBoxAnswer a = go.GetComponent<DialogueBoxAnswer>();
            a.prefab = Prefab("AnswerText", typeof(RectTransform), typeof(Text), typeof(AudioSource), typeof(DialogueChar2)).GetComponent<DialogueChar2>();
            a.BoxTail = UI("Tail", go.transform, typeof(Image));
            a.BoxLine = UI("Line", go.transform, typeof(Image));
            a.BoxLine.SetActive(false);
            // The cursor starts beside row 0 (rows sit 30 below the top, 40 apart).
            a.selectRT = Cursor(go.transform, typeof(MenuCursor));
            a.selectRT.anchoredPosition = new Vector2(-64, -30);
            // The shop's coin row, copied beside its parent: text (child 0) on a back it sizes (child 1).
            a.coinCounter = UI("CoinCounter", go.transform);
            UI("Text", a.coinCounter.transform, typeof(TMPro.TextMeshProUGUI), typeof(ManagedFont));
            UI("Back", a.coinCounter.transform, typeof(Image));
            a.coinCounter.SetActive(false);
            return a;
        }

        /// <summary>Persistent parts the talks use: Fran's face, which DialogueAnimMouth animates.</summary>
        static void DialoguePersistent()
        {
            FranNPCProperties fran = Made("Fran").GetComponent<FranNPCProperties>();
            fran.FaceInstance = Face("Face_Fran", fran.model.transform);
        }
    }
}
