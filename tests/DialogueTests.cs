using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Talking and cutscenes from the start: the intro cutscene (flag 91) plays where New Game
    /// arrives in ChurchA; ChurchA's warp gate asks Yes/No and Yes loads ChurchB, where a cameo asks
    /// a question and a relic sets flag 242 through DialogueSetFlag.
    /// </summary>
    public class DialogueTests
    {
        internal static DialogueManager Dm { get { return MainScr.MainObj.GetComponent<DialogueManager>(); } }

        /// <summary>The text of the box on screen once all its letters are out, else null.</summary>
        static string Shown
        {
            get
            {
                DialogueText t = Dm.currentAction as DialogueText;
                if (t == null || t.currentBox == null || !t.currentBox.done) return null;
                return string.Concat(t.currentBox.letters.GetComponentsInChildren<Text>().Select(x => x.text));
            }
        }

        static void WalkTo(float x)
        {
            KeyCode k = x > Game.Player.transform.position.x ? KeyCode.RightArrow : KeyCode.LeftArrow;
            float sign = Mathf.Sign(x - Game.Player.transform.position.x);
            Input.SetKey(k, true);
            Assert.True(Game.RunUntil(() => (Game.Player.transform.position.x - x) * sign >= 0, 600), "never reached x " + x);
            Input.SetKey(k, false);
            Engine.Run(10);
        }

        /// <summary>Runs until a box has all its letters out and returns its text; null if the talk ends first.</summary>
        static string NextLine()
        {
            Assert.True(Game.RunUntil(() => Shown != null || Dm.IsInactive, 1500), "no line came");
            return Shown;
        }

        /// <summary>Confirms the line on screen (after a third of a second, as a question first locks
        /// its keys for a quarter) and returns the next one (null once the talk is over).</summary>
        internal static string Confirm(KeyCode key = KeyCode.A)
        {
            Engine.Run(20);
            Game.Press(key, 2, 2);
            Assert.True(Game.RunUntil(() => Shown == null, 300));
            return NextLine();
        }

        /// <summary>The text the strings file the game loaded holds for id (null if it lacks it).</summary>
        static string FromFile(string id)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(MainScr.main.stringFiles[0].text);
            XmlNode n = doc.SelectSingleNode("/strings/string[@name='" + id + "']");
            return n == null ? null : n.InnerText;
        }

        internal static string Talk()
        {
            Game.Press(KeyCode.UpArrow, 2, 2);
            return NextLine();
        }

        /// <summary>New game, then the gate at x 15.5 in ChurchA: Yes warps to ChurchB.</summary>
        static void EnterChurchB()
        {
            Game.NewGame();
            WalkTo(15.5f);
            Assert.Equal("Use the warp gate?", Talk());
            Assert.Null(Confirm());
            Assert.True(Game.RunUntil(() => SceneManager.GetActiveScene().name == "ChurchB" && !DebugMapSelector.loading, 600), "ChurchB never loaded");
            Assert.Equal("ChurchB", MainScr.currentMapArea.room); // its own map line
            Assert.True(Game.RunUntil(() => MainScr.sys_cutscene == 0, 300), "ChurchB never gave control");
        }

        [Fact]
        public void NpcLinesAdvanceOnConfirmToTheEndAndControlComesBack()
        {
            EnterChurchB();
            WalkTo(8f);
            Assert.Equal("(question)", Talk());
            Assert.Equal(1, MainScr.sys_cutscene);
            Assert.Equal("(reply to yes)", Confirm());
            Game.Press(KeyCode.UpArrow, 2, 10);                 // talking again mid-talk queues nothing
            Assert.Equal("(reply to yes)", Shown);
            Assert.Equal("(closing line)", Confirm());
            Assert.Null(Confirm());
            Assert.Equal(0, MainScr.sys_cutscene);
            Assert.True(Dm.IsInactive);
            float x = Game.Player.transform.position.x;
            Game.Press(KeyCode.RightArrow, 20, 5);
            Assert.True(Game.Player.transform.position.x > x + 1f);
            Assert.Empty(Game.Exceptions());
        }

        [Fact]
        public void TheNoteAndTheShopkeeperShowTheirLinesFromTheStringsFile()
        {
            Game.NewGame();
            WalkTo(4f);
            Assert.Equal(FromFile("prop3_dia01"), Talk());
            Assert.Equal(FromFile("prop3_dia02"), Confirm());
            Assert.Null(Confirm());
            WalkTo(19.3f);
            Assert.Equal(FromFile("shop_dia05"), Talk());
            Assert.NotEmpty(FromFile("shop_dia05"));
            Assert.Empty(Game.Exceptions());
        }

        [Fact]
        public void AnAnswerChoosesItsBranch()
        {
            // The gate: Cancel does nothing (no cancel answer), Down then Confirm picks No and stays.
            Game.NewGame();
            WalkTo(15.5f);
            Assert.Equal("Use the warp gate?", Talk());
            Assert.Equal("System", ((DialogueText)Dm.currentAction).currentBox.speaker.GetComponent<Text>().text);
            Engine.Run(20);
            Game.Press(KeyCode.S, 2, 30);
            Assert.Equal("Use the warp gate?", Shown);
            Game.Press(KeyCode.DownArrow, 2, 5);
            Assert.Equal(1, Dm.select);
            Assert.Null(Confirm());
            Assert.True(Game.RunUntil(() => MainScr.sys_cutscene == 0, 300));
            Engine.Run(120);
            Assert.Equal("ChurchA", SceneManager.GetActiveScene().name);

            // The cameo: No gives its own reply, then the line both answers share.
            EnterChurchB();
            WalkTo(8f);
            Assert.Equal("(question)", Talk());
            Engine.Run(20);
            Game.Press(KeyCode.DownArrow, 2, 5);
            Assert.Equal("(reply to no)", Confirm());
            Assert.Equal("(closing line)", Confirm());
            Assert.Null(Confirm());
            Assert.Empty(Game.Exceptions());
        }

        [Fact]
        public void DialogueSetFlagSetsTheFlagWhenTheTalkReachesIt()
        {
            EnterChurchB();
            WalkTo(12f);
            Assert.Equal(0, GameData.current.MomoEvent[242]);
            Assert.Equal("You learned a new move.", Talk());
            Assert.Equal(0, GameData.current.MomoEvent[242]);  // queued after the line
            Assert.Null(Confirm());
            Assert.Equal(1, GameData.current.MomoEvent[242]);
            Assert.Equal(0, MainScr.sys_cutscene);
            Assert.Empty(Game.Exceptions());
        }

        [Fact]
        public void CutsceneRunsThroughOnceAndItsFlagKeepsItFromPlayingAgain()
        {
            float darkest = 0;
            Game.StartNewGame();
            Assert.True(Game.RunUntil(() => Dm.IsActive, 300), "the intro never started");
            var lines = new List<string>();
            for (string l = NextLine(); l != null; l = Confirm()) lines.Add(l);
            Assert.True(Game.RunUntil(() => MainScr.sys_cutscene == 0, 600), "the cutscene never gave control back");
            Assert.Equal(new[] { "(intro line 1)", "(intro line 2)", "(intro line 3)", "(intro line 4)", "(intro line 5)" }, lines);
            Assert.Equal(1, GameData.current.MomoEvent[91]);
            Assert.Null(Object.FindObjectOfType<FranIntroCutsceneB>());
            Assert.True(MainScr.GameHUDObj.activeSelf);
            Assert.True(Game.RunUntil(() => CutsceneBlackScreen.CutsceneBlackScreenalpha == 0f, 300), "the screen never faded back in");
            Assert.Equal(1f, Game.Player.transform.position.x, 1);   // left on the arrival point
            Assert.Empty(Game.Exceptions());

            // The cutscene saved on its end: continuing there, its flag removes it before it can play.
            Game.Boot(keepFiles: true);
            Game.Press(KeyCode.A);
            Assert.True(Game.RunUntil(() => DebugMapSelector.loaded && !DebugMapSelector.loading, 600));
            Assert.Equal("ChurchA", SceneManager.GetActiveScene().name);
            for (int i = 0; i < 120; i++) { Engine.Step(); darkest = Mathf.Max(darkest, CutsceneBlackScreen.CutsceneBlackScreenalpha); }
            Assert.Null(Object.FindObjectOfType<FranIntroCutsceneB>());
            Assert.Equal(0, MainScr.sys_cutscene);
            Assert.Equal(0f, darkest);
            Assert.True(Dm.IsInactive);
            Assert.Empty(Game.Exceptions());
        }
    }
}
