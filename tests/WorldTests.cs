using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Moving between areas, the map, the world's devices, music, camera, New Game+ and the debug
    /// tools, played from the start: ChurchA opens on its left into ChurchC (map.txt).
    /// </summary>
    public class WorldTests
    {
        static Transform PlayerT { get { return MainScr.PlayerObj.transform; } }
        static string Active { get { return SceneManager.GetActiveScene().name; } }
        static MusicController Music { get { return MainScr.MusicControllerObj.GetComponent<MusicController>(); } }

        /// <summary>New game, then walk left out of ChurchA until ChurchC is in.</summary>
        static void ToChurchC()
        {
            Game.NewGame();
            Input.SetKey(KeyCode.LeftArrow, true);
            Assert.True(Game.RunUntil(() => Active == "ChurchC" && !DebugMapSelector.loading, 400), "ChurchC never loaded");
            Input.SetKey(KeyCode.LeftArrow, false);
        }

        /// <summary>Holds Left until done(), jumping every half second (to get over or onto things).</summary>
        static bool WalkLeftUntil(System.Func<bool> done, bool jump = false, int tries = 20)
        {
            Input.SetKey(KeyCode.LeftArrow, true);
            bool ok = false;
            for (int i = 0; i < tries && !ok; i++)
            {
                if (jump) Input.SetKey(KeyCode.A, true);
                ok = Game.RunUntil(done, 10);
                Input.SetKey(KeyCode.A, false);
                ok = ok || Game.RunUntil(done, 20);
            }
            Input.SetKey(KeyCode.LeftArrow, false);
            return ok;
        }

        [Fact]
        public void LeavingChurchALeftLoadsChurchCAtItsRightEntryAndTheMapShowsTheCellsWalked()
        {
            Game.NewGame();
            Assert.Equal(1, GameData.current.mapDiscoveryData[8, 8]);
            Input.SetKey(KeyCode.LeftArrow, true);
            Assert.True(Game.RunUntil(() => Active == "ChurchC" && !DebugMapSelector.loading, 400));
            // Entered through ChurchC's cell (0, 0) from the right: one cell width in, less 0.4.
            Assert.Equal(16f - 0.4f, PlayerT.position.x, 1);
            Input.SetKey(KeyCode.LeftArrow, false);
            Assert.Equal("ChurchC", MainScr.currentMapArea.room);
            Assert.Equal(0f, PlayerT.position.y, 1);
            Engine.Run(5);
            Assert.Equal(1, GameData.current.mapDiscoveryData[7, 8]);
            Assert.Equal(0, GameData.current.mapDiscoveryData[9, 8]); // ChurchA's right cell, never walked
            Assert.Equal(2, MainScr.mapData.DiscoveredTileCount);

            // The map overlay, held open with the Map button, draws the discovered cells and the
            // player's marker on ChurchC's cell (8 map units a cell).
            Input.SetKey(KeyCode.Tab, true);
            Engine.Run(5);
            MapMenuController map = GameObject.Find("InGameMap").GetComponent<MapMenuController>();
            Assert.True(map.ingameMapActive);
            Assert.Equal(new Vector3(56f, 64f, 0f), map.mapMarker.transform.localPosition);
            Assert.True(map.HasTileAt(7, 8, 7));     // a 1x1 room
            Assert.True(map.HasTileAt(8, 8, 1));     // the left end of a 2x1 room
            Assert.True(map.HasTileAt(8, 8, 19));    // its exit to the left
            Assert.True(map.HasTileAt(8, 8, 22));    // its save point
            Assert.False(map.HasTileAt(9, 8));
            Input.SetKey(KeyCode.Tab, false);
            Engine.Run(2);
            Assert.False(map.ingameMapActive);
            Assert.Empty(Game.Exceptions());
        }

        /// <summary>In ChurchC: walks up to the door and opens it (Interact), until its solid is gone.</summary>
        static void OpenDoor()
        {
            Door door = GameObject.Find("Door").GetComponent<Door>();
            Assert.True(WalkLeftUntil(() => door.PlayerInRange));
            Game.Press(KeyCode.UpArrow, 2, 70);
            Assert.False(door.collision.activeSelf);
        }

        [Fact]
        public void TheDoorOpensWhenTalkedToAndItsSolidGoesAfterASecond()
        {
            ToChurchC();
            Door door = GameObject.Find("Door").GetComponent<Door>();
            // The door's solid (x 11.5 to 12.5) stops the player walking on.
            Assert.False(WalkLeftUntil(() => PlayerT.position.x < 12.5f, false, 3));
            Assert.True(door.PlayerInRange);
            Game.Press(KeyCode.UpArrow, 2, 0);
            Assert.True(door.open);
            Assert.Equal(1, GameData.current.MomoEvent[501]);
            Assert.False(door.GetComponent<BoxCollider>().enabled);
            Assert.True(door.collision.activeSelf);
            Engine.Run(70); // 60 steps of 60ths of a second
            Assert.False(door.collision.activeSelf);
            Assert.True(door.doorMesh.transform.position.y > 2f);
            Assert.True(WalkLeftUntil(() => PlayerT.position.x < 11f));

            // Once opened, the door is gone when the area is entered again (its destroy flag).
            MainScr.sys_debug = 1;
            try { DebugWarp("ChurchA"); }
            finally { MainScr.sys_debug = 0; }
            Input.SetKey(KeyCode.LeftArrow, true);
            Assert.True(Game.RunUntil(() => Active == "ChurchC" && !DebugMapSelector.loading, 400));
            Input.SetKey(KeyCode.LeftArrow, false);
            Engine.Run(2);
            Assert.Null(GameObject.Find("Door"));
        }

        [Fact]
        public void TheLeverRaisesTheGateSetsItsFlagPlaysItsSoundAtTheSfxVolumeAndShakesTheCamera()
        {
            Game.NewGame();
            MainScr.sfxVolume = 0.5f;
            try
            {
                Lever lever = GameObject.Find("Lever").GetComponent<Lever>();
                GameObject gate = lever.objToActivate;
                Assert.False(gate.activeSelf);
                Input.SetKey(KeyCode.RightArrow, true);
                Assert.True(Game.RunUntil(() => lever.PlayerInRange, 300));
                Input.SetKey(KeyCode.RightArrow, false);
                Game.Press(KeyCode.UpArrow, 2, 0);
                Assert.True(lever.activated);
                Assert.Equal(1, GameData.current.MomoEvent[500]);
                Assert.True(gate.activeSelf);
                AudioSource a = lever.GetComponent<AudioSource>();
                Assert.True(a.isPlaying);
                Assert.Equal(AudioHandler.GetLoudness(0.5f), a.volume, 4);
                Assert.True(CameraScript.sys_screen_shake.x > 0f);
                float moved = 0f;
                for (int i = 0; i < 10; i++) { Engine.Step(); moved = Mathf.Max(moved, Mathf.Abs(MainScr.CameraScript2D.GetScreenShake().x)); }
                Assert.InRange(moved, 0.001f, 0.4f); // intensity 20: up to 0.4 units
                Engine.Run(30);
                Assert.Equal(Vector2.zero, CameraScript.sys_screen_shake);
            }
            finally { MainScr.sfxVolume = 1f; }
        }

        [Fact]
        public void TheLiftCarriesThePlayerStandingOnIt()
        {
            ToChurchC();
            OpenDoor();
            Transform lift = GameObject.Find("Lift").transform;
            float top() => lift.position.y + 0.25f;
            Assert.True(WalkLeftUntil(() => Game.Player.Grounded && PlayerT.position.y > 0.1f && Mathf.Abs(PlayerT.position.x - 6f) < 1f, true), "never got onto the lift");
            float low = 9f, high = -9f;
            for (int i = 0; i < 150; i++)
            {
                Engine.Step();
                Assert.Equal(top(), PlayerT.position.y, 1);
                low = Mathf.Min(low, top());
                high = Mathf.Max(high, top());
            }
            // It swings 1 unit each way about its start (top 1), so between the floor and 2.
            Assert.Equal(0f, low, 1);
            Assert.Equal(2f, high, 1);
        }

        [Fact]
        public void TheCameraFollowsThePlayerInsideTheRoomBoundary()
        {
            Game.NewGame();
            Transform cam = MainScr.CamMotherObj.transform;
            Engine.Run(120);                                  // the intro's zoom eases back
            // Near the left wall the view (16 by 9) stops at the room's edge: its centre x 8.
            Assert.Equal(8f, cam.position.x, 2);
            Assert.Equal(4.5f, cam.position.y, 2);
            Input.SetKey(KeyCode.RightArrow, true);
            Assert.True(Game.RunUntil(() => PlayerT.position.x > 14f, 400));
            Input.SetKey(KeyCode.RightArrow, false);
            Engine.Run(120);
            // Centred on the player, led 1 unit the way it faces; the room is one screen high.
            Assert.Equal(PlayerT.position.x + 1f, cam.position.x, 1);
            Assert.Equal(4.5f, cam.position.y, 2);
            Assert.Equal(-110f, cam.position.z);
            // An InstantLock zone stops the camera easing while the player is in it; switched off
            // with the player still inside, it gives the easing back.
            CameraScript2D c = MainScr.CamMotherObj.GetComponent<CameraScript2D>();
            GameObject zone = new GameObject("InstantLock", typeof(BoxCollider));
            zone.transform.position = PlayerT.position;
            zone.GetComponent<BoxCollider>().isTrigger = true;
            zone.GetComponent<BoxCollider>().size = new Vector3(4f, 4f, 4f);
            zone.AddComponent<triggerCameraQuadrantLock>().InstantLock = true;
            Engine.Run(5);
            Assert.True(c.disableLerping);
            zone.SetActive(false);
            Assert.False(c.disableLerping);
        }

        [Fact]
        public void TheAreaSongPlaysAndTheTriggerCrossfadesToTheNextAtTheBgmVolume()
        {
            Game.StartNewGame();
            MainScr.bgmVolume = 0.5f;
            try
            {
                MusicController m = Music;
                Engine.Run(30);
                Assert.Equal(1, m.currentBGM);                   // ChurchA's song
                Assert.Same(m.bgm[1], m.source[0].clip);
                Assert.True(m.source[0].isPlaying && m.source[0].loop);
                Assert.Equal(1f, m.volume);
                Assert.Equal(AudioHandler.GetLoudness(0.5f), m.source[0].volume, 4);
                Game.SkipIntro();
                Assert.Equal(1, m.currentBGM);                   // the intro ends on the same song
                Input.SetKey(KeyCode.LeftArrow, true);
                Assert.True(Game.RunUntil(() => m.currentBGM == 2, 400));
                Input.SetKey(KeyCode.LeftArrow, false);
                Assert.Equal("ChurchC", Active);
                // The trigger at ChurchC's entry switches to song 2, faded in from silence.
                Assert.Equal(2, m.currentBGM);
                Assert.Same(m.bgm[2], m.source[0].clip);
                Assert.True(m.volume < 0.5f);
                Engine.Run(40);
                Assert.Equal(1f, m.volume);
                Assert.Equal(AudioHandler.GetLoudness(0.5f), m.source[0].volume, 4);
                Input.SetKey(KeyCode.RightArrow, true);
                Assert.True(Game.RunUntil(() => Active == "ChurchA" && !DebugMapSelector.loading, 400));
                Input.SetKey(KeyCode.RightArrow, false);
                Assert.Equal(1, m.currentBGM);                   // back in ChurchA, its song again
                // A fight plays its song (ArenaTrigger: PlaySong) and, won, hands back the area's
                // (PlaySongExt): the area's song goes on from where it was left.
                m.bgm[1] = AudioClip.Create("song1", 441000, 1, 44100, false);
                m.PlaySong(1);
                Engine.Run(60);
                int left = m.timer;
                m.PlaySong(3);
                Engine.Run(90);
                m.PlaySongExt(1, true, true);
                Assert.Equal(left / 44100f, m.source[0].time, 2);
            }
            finally { MainScr.bgmVolume = 1f; }
        }

        [Fact]
        public void TheNewGamePlusKeeperStartsTheNextCycleInChurchAKeepingWhatItsCodeKeeps()
        {
            ToChurchC();
            Assert.Null(Object.FindObjectOfType<SlugBehaviour>()); // ChurchC's extra slug waits for New Game+
            GameData.inventory.Add(GameData.itemDatabase.GetItem("churchkey"));
            GameData.current.MomoEvent[12] = 1;
            GameData.current.MomoEvent[42] = 1;
            NGPlusNPC keeper = GameObject.Find("NGPlusKeeper").GetComponent<NGPlusNPC>();
            OpenDoor();
            Assert.True(WalkLeftUntil(() => keeper.PlayerInRange));
            Game.Press(KeyCode.UpArrow, 2, 60);
            // The offer's text, then the question: Confirm on its first answer.
            for (int i = 0; i < 4 && GameData.current.MomoEvent[100] == 0; i++) Game.Press(KeyCode.A, 2, 60);
            Assert.Equal(1, GameData.current.MomoEvent[100]);
            Assert.True(Game.RunUntil(() => Active == "ChurchA" && !DebugMapSelector.loading, 200));
            Engine.Run(60);
            Assert.Equal(1f, PlayerT.position.x, 1);
            Game.SkipIntro();                                 // its flag 91 is on the list, so the intro plays again
            Assert.Equal(0, GameData.current.MomoEvent[12]);
            Assert.Equal(1, GameData.current.MomoEvent[42]);
            Assert.False(GameData.inventory.HasItem(GameData.itemDatabase.GetItemDef("churchkey")));
            Assert.Same(GameData.itemDatabase.GetItem("bellflower").itemDef, GameData.inventory.GetActiveEquip(0).itemDef);
            Assert.False(Game.Player.LockedPosition);
            Assert.Equal(0, MainScr.sys_cutscene);
            Input.SetKey(KeyCode.LeftArrow, true);
            Assert.True(Game.RunUntil(() => Active == "ChurchC" && !DebugMapSelector.loading, 400));
            Input.SetKey(KeyCode.LeftArrow, false);
            Assert.Equal(13.5f, Object.FindObjectOfType<SlugBehaviour>().transform.position.x, 1);
        }

        /// <summary>Opens the debug warp menu (Back), goes to "Custom Map select", steps through
        /// the list (Right) to the scene named, and confirms.</summary>
        static void DebugWarp(string scene)
        {
            Text menu = MainScr.MapSelectorObj.GetComponent<Text>();
            Game.Press(KeyCode.Backspace, 3, 3);
            for (int i = 0; i < 3 && !menu.text.Contains("OPTION: 2"); i++) Game.Press(KeyCode.DownArrow, 3, 3);
            for (int i = 0; i < 50 && !menu.text.Contains("select: " + scene + "\n"); i++) Game.Press(KeyCode.RightArrow, 3, 3);
            Game.Press(KeyCode.A, 3, 0);
            Assert.True(Game.RunUntil(() => DebugMapSelector.loaded && !DebugMapSelector.loading, 200));
            Engine.Run(10);
            Assert.Equal(scene, Active);
        }

        [Fact]
        public void WithDebugOnTheWarpMenuLoadsTheChosenAreaAtItsSpawnPoint()
        {
            Game.NewGame();
            Game.Press(KeyCode.Backspace, 3, 3);
            Assert.False(DebugMapSelector.Show); // debug off: Back opens nothing
            Text fps = Object.FindObjectOfType<FrameRateCounter>().GetComponent<Text>();
            Assert.False(fps.enabled);
            MainScr.sys_debug = 1;
            MainScr.debugMode = true;
            try
            {
                Engine.Run(2);
                Assert.True(fps.enabled);
                Assert.StartsWith("Debug Commands Active\nFPS: ", fps.text);
                DebugWarp("ChurchC");
                Assert.Equal("ChurchC", Active);
                Assert.Equal("ChurchC", MainScr.currentMapArea.room);
                Assert.False(DebugMapSelector.Show);
                Assert.Equal(2f, PlayerT.position.x, 2); // ChurchC's SpawnPoint
                Assert.Null(GameObject.Find("SpawnPoint"));
                Assert.False(SceneManager.GetSceneByName("ChurchA").isLoaded);
                Assert.Equal(0, MainScr.sys_cutscene);

                // The shortcuts menu (Y): "Full Map", the ninth answer, discovers every cell.
                Game.Press(KeyCode.Y, 2, 120);
                for (int i = 0; i < 8; i++) Game.Press(KeyCode.DownArrow, 3, 6);
                Game.Press(KeyCode.A, 2, 60);
                Assert.Equal(1, GameData.current.mapDiscoveryData[9, 8]); // never walked
                Assert.Equal(MainScr.mapData.TileCount, MainScr.mapData.DiscoveredTileCount);

                // The warp menu's "Max Save Size" fills the inventory and sets flags 0 to 170.
                Text menu = MainScr.MapSelectorObj.GetComponent<Text>();
                Game.Press(KeyCode.Backspace, 3, 3);
                for (int i = 0; i < 3 && !menu.text.Contains("OPTION: 3"); i++) Game.Press(KeyCode.DownArrow, 3, 3);
                Game.Press(KeyCode.A, 3, 3);
                Assert.Equal(39, GameData.inventory.Count);
                Assert.Equal(1, GameData.current.MomoEvent[170]);
                Assert.Empty(Game.Exceptions());
            }
            finally
            {
                MainScr.sys_debug = 0;
                MainScr.debugMode = false;
            }
        }

        [Fact]
        public void TheDebugSpawnerMakesItsCopiesEveryFreqSteps()
        {
            Game.NewGame();
            MainScr.sys_debug = 1;
            try { DebugWarp("ChurchC"); }
            finally { MainScr.sys_debug = 0; }
            DebugSpawner s = GameObject.Find("DebugSpawner").GetComponent<DebugSpawner>();
            int Copies() => Object.FindObjectsOfType<ParticleSelfDestroy>().Length;
            // Copies stop at once (they play nothing) and go; count them the step they appear.
            int seen = 0, steps = 0;
            for (int i = 0; i < 300; i++)
            {
                int before = Copies();
                Engine.Step();
                if (Copies() > before) { seen += Copies() - before; steps++; }
            }
            Assert.Equal(2 * steps, seen);
            Assert.InRange(steps, 2, 3); // one burst per 120 steps of 50 a second

            // Beside it the test speaker: its test line, then a page in each voice.
            ItemTests.WalkTo(4f);
            Assert.Equal(MainScr.GetString("dialogue_test"), DialogueTests.Talk());
            Assert.Equal("System", DialogueTests.Dm.speaker);
            foreach (Voice v in new[] { Voice.Girl1, Voice.Girl2, Voice.Girl3, Voice.Boy1, Voice.System })
            {
                Assert.StartsWith("Testing, testing", DialogueTests.Confirm());
                Assert.Same(MainScr.main.voices[(int)v], DialogueTests.Dm.dialogueVoice.voices[0]);
            }
            Assert.Null(DialogueTests.Confirm());
        }
    }
}
