/*
 * Defines an NPC that, when talked to, asks a two-option question and, on the first option, resets
 * chosen story state and sends the player to the ChurchA map. OnTalk queues waits, a voice, a
 * speaker name, a line of text and the question on the DialogueManager, then starts it with init.
 * Only option 0 carries an action, and that action calls ActivateNewGamePlus. That method unlocks
 * the camera, ends any active dialogue, zeroes many MomoEvent entries and removes listed items. It
 * then increments MomoEvent[100], stores the load target in DebugMapSelector statics and starts
 * the map load and loading screen. FadeBlackIn and FadeBlackOut drive the shared
 * CutsceneBlackScreen statics at one speed.
 */
using System.Collections.Generic;
using UnityEngine;

public class NGPlusNPC : BaseNPC
{
    /// <summary>
    /// Sets the shared fade speed before turning the fade on, so the fade always runs at 0.05
    /// whatever speed was set before.
    /// </summary>
    void FadeBlackIn()
    {
        CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = .05f;
        CutsceneBlackScreen.fade = true;
    }

    /// <summary>
    /// Mirror of FadeBlackIn: same speed, fade flag cleared.
    /// </summary>
    void FadeBlackOut()
    {
        CutsceneBlackScreen.CutsceneBlackScreenFadeSpd = .05f;
        CutsceneBlackScreen.fade = false;
    }

    /// <summary>
    /// Runs only from option 0 of the question built in OnTalk. The steps are ordered: camera and
    /// dialogue cleanup, then state reset, then the map load.
    /// </summary>
    void ActivateNewGamePlus()
    {
        // Turns lerping back on and lifts the quadrant lock so the camera moves freely after the
        // new map loads.
        MainScr.CamMotherObj.GetComponent<CameraScript2D>().disableLerping = false;
        MainScr.CamMotherObj.GetComponent<CameraScript2D>().lockToQuadrants = false;

        // Called from within a dialogue choice, so the manager may still report active. Ending it
        // here stops it from running alongside the load.
        if (main.GetComponent<DialogueManager>().IsActive)
            main.GetComponent<DialogueManager>().EndDialogue(true, true);

        // Indices 12 through 41 are zeroed as one unbroken run. 0 to 11, 42 and 43 keep their
        // values.
        GameData.current.MomoEvent[12] = 0;
        GameData.current.MomoEvent[13] = 0;
        GameData.current.MomoEvent[14] = 0;
        GameData.current.MomoEvent[15] = 0;
        GameData.current.MomoEvent[16] = 0;
        GameData.current.MomoEvent[17] = 0;
        GameData.current.MomoEvent[18] = 0;
        GameData.current.MomoEvent[19] = 0;
        GameData.current.MomoEvent[20] = 0;
        GameData.current.MomoEvent[21] = 0;
        GameData.current.MomoEvent[22] = 0;
        GameData.current.MomoEvent[23] = 0;
        GameData.current.MomoEvent[24] = 0;
        GameData.current.MomoEvent[25] = 0;
        GameData.current.MomoEvent[26] = 0;
        GameData.current.MomoEvent[27] = 0;
        GameData.current.MomoEvent[28] = 0;
        GameData.current.MomoEvent[29] = 0;
        GameData.current.MomoEvent[30] = 0;
        GameData.current.MomoEvent[31] = 0;
        GameData.current.MomoEvent[32] = 0;
        GameData.current.MomoEvent[33] = 0;
        GameData.current.MomoEvent[34] = 0;
        GameData.current.MomoEvent[35] = 0;
        GameData.current.MomoEvent[36] = 0;
        GameData.current.MomoEvent[37] = 0;
        GameData.current.MomoEvent[38] = 0;
        GameData.current.MomoEvent[39] = 0;
        GameData.current.MomoEvent[40] = 0;
        GameData.current.MomoEvent[41] = 0;
        // From here on the cleared indices have gaps. For example, 47, 48 and 50 to 55 are skipped
        // and keep their current values.
        GameData.current.MomoEvent[44] = 0;
        GameData.current.MomoEvent[45] = 0;
        GameData.current.MomoEvent[46] = 0;
        GameData.current.MomoEvent[49] = 0;
        GameData.current.MomoEvent[56] = 0;
        GameData.current.MomoEvent[57] = 0;
        GameData.current.MomoEvent[58] = 0;
        GameData.current.MomoEvent[59] = 0;
        GameData.current.MomoEvent[60] = 0;
        GameData.current.MomoEvent[61] = 0;
        GameData.current.MomoEvent[62] = 0;
        GameData.current.MomoEvent[64] = 0;
        GameData.current.MomoEvent[65] = 0;
        GameData.current.MomoEvent[66] = 0;
        GameData.current.MomoEvent[68] = 0;
        GameData.current.MomoEvent[69] = 0;
        GameData.current.MomoEvent[70] = 0;
        GameData.current.MomoEvent[71] = 0;
        GameData.current.MomoEvent[72] = 0;
        GameData.current.MomoEvent[73] = 0;
        GameData.current.MomoEvent[75] = 0;
        GameData.current.MomoEvent[76] = 0;
        GameData.current.MomoEvent[77] = 0;
        GameData.current.MomoEvent[79] = 0;
        GameData.current.MomoEvent[80] = 0;
        GameData.current.MomoEvent[82] = 0;
        GameData.current.MomoEvent[85] = 0;
        GameData.current.MomoEvent[86] = 0;
        GameData.current.MomoEvent[87] = 0;
        GameData.current.MomoEvent[91] = 0;
        GameData.current.MomoEvent[92] = 0;
        GameData.current.MomoEvent[93] = 0;
        GameData.current.MomoEvent[94] = 0;
        GameData.current.MomoEvent[95] = 0;
        // 100 is left out of this list so the counter incremented below survives the reset.
        GameData.current.MomoEvent[99] = 0;
        GameData.current.MomoEvent[101] = 0;
        GameData.current.MomoEvent[102] = 0;
        GameData.current.MomoEvent[103] = 0;
        GameData.current.MomoEvent[104] = 0;
        GameData.current.MomoEvent[107] = 0;
        GameData.current.MomoEvent[108] = 0;
        GameData.current.MomoEvent[109] = 0;
        // 110 to 124 are not touched. 125 to 129 are cleared as a block.
        GameData.current.MomoEvent[125] = 0;
        GameData.current.MomoEvent[126] = 0;
        GameData.current.MomoEvent[127] = 0;
        GameData.current.MomoEvent[128] = 0;
        GameData.current.MomoEvent[129] = 0;
        // 151 to 217 are cleared almost completely. Only 161, 175, 177, 178, 180 and 183 are
        // skipped.
        GameData.current.MomoEvent[151] = 0;
        GameData.current.MomoEvent[152] = 0;
        GameData.current.MomoEvent[153] = 0;
        GameData.current.MomoEvent[154] = 0;
        GameData.current.MomoEvent[155] = 0;
        GameData.current.MomoEvent[156] = 0;
        GameData.current.MomoEvent[157] = 0;
        GameData.current.MomoEvent[158] = 0;
        GameData.current.MomoEvent[159] = 0;
        GameData.current.MomoEvent[160] = 0;
        GameData.current.MomoEvent[162] = 0;
        GameData.current.MomoEvent[163] = 0;
        GameData.current.MomoEvent[164] = 0;
        GameData.current.MomoEvent[165] = 0;
        GameData.current.MomoEvent[166] = 0;
        GameData.current.MomoEvent[167] = 0;
        GameData.current.MomoEvent[168] = 0;
        GameData.current.MomoEvent[169] = 0;
        GameData.current.MomoEvent[170] = 0;
        GameData.current.MomoEvent[171] = 0;
        GameData.current.MomoEvent[172] = 0;
        GameData.current.MomoEvent[173] = 0;
        GameData.current.MomoEvent[174] = 0;
        GameData.current.MomoEvent[176] = 0;
        GameData.current.MomoEvent[179] = 0;
        GameData.current.MomoEvent[181] = 0;
        GameData.current.MomoEvent[182] = 0;
        GameData.current.MomoEvent[184] = 0;
        GameData.current.MomoEvent[185] = 0;
        GameData.current.MomoEvent[186] = 0;
        GameData.current.MomoEvent[187] = 0;
        GameData.current.MomoEvent[188] = 0;
        GameData.current.MomoEvent[189] = 0;
        GameData.current.MomoEvent[190] = 0;
        GameData.current.MomoEvent[191] = 0;
        GameData.current.MomoEvent[192] = 0;
        GameData.current.MomoEvent[193] = 0;
        GameData.current.MomoEvent[194] = 0;
        GameData.current.MomoEvent[195] = 0;
        GameData.current.MomoEvent[196] = 0;
        GameData.current.MomoEvent[197] = 0;
        GameData.current.MomoEvent[198] = 0;
        GameData.current.MomoEvent[199] = 0;
        GameData.current.MomoEvent[200] = 0;
        GameData.current.MomoEvent[201] = 0;
        GameData.current.MomoEvent[202] = 0;
        GameData.current.MomoEvent[203] = 0;
        GameData.current.MomoEvent[204] = 0;
        GameData.current.MomoEvent[205] = 0;
        GameData.current.MomoEvent[206] = 0;
        GameData.current.MomoEvent[207] = 0;
        GameData.current.MomoEvent[208] = 0;
        GameData.current.MomoEvent[209] = 0;
        GameData.current.MomoEvent[210] = 0;
        GameData.current.MomoEvent[211] = 0;
        GameData.current.MomoEvent[212] = 0;
        GameData.current.MomoEvent[213] = 0;
        GameData.current.MomoEvent[214] = 0;
        GameData.current.MomoEvent[215] = 0;
        GameData.current.MomoEvent[216] = 0;
        GameData.current.MomoEvent[217] = 0;
        // 218 and 219 are skipped. Most of 220 to 285 is cleared, except 226, 229 to 231, 239 and
        // 246.
        GameData.current.MomoEvent[220] = 0;
        GameData.current.MomoEvent[221] = 0;
        GameData.current.MomoEvent[222] = 0;
        GameData.current.MomoEvent[223] = 0;
        GameData.current.MomoEvent[224] = 0;
        GameData.current.MomoEvent[225] = 0;
        GameData.current.MomoEvent[227] = 0;
        GameData.current.MomoEvent[228] = 0;
        GameData.current.MomoEvent[232] = 0;
        GameData.current.MomoEvent[233] = 0;
        GameData.current.MomoEvent[234] = 0;
        GameData.current.MomoEvent[235] = 0;
        GameData.current.MomoEvent[236] = 0;
        GameData.current.MomoEvent[237] = 0;
        GameData.current.MomoEvent[238] = 0;
        GameData.current.MomoEvent[240] = 0;
        GameData.current.MomoEvent[241] = 0;
        GameData.current.MomoEvent[242] = 0;
        GameData.current.MomoEvent[243] = 0;
        GameData.current.MomoEvent[244] = 0;
        GameData.current.MomoEvent[245] = 0;
        GameData.current.MomoEvent[247] = 0;
        GameData.current.MomoEvent[248] = 0;
        GameData.current.MomoEvent[249] = 0;
        GameData.current.MomoEvent[250] = 0;
        GameData.current.MomoEvent[251] = 0;
        GameData.current.MomoEvent[252] = 0;
        GameData.current.MomoEvent[253] = 0;
        GameData.current.MomoEvent[254] = 0;
        GameData.current.MomoEvent[255] = 0;
        GameData.current.MomoEvent[256] = 0;
        GameData.current.MomoEvent[257] = 0;
        GameData.current.MomoEvent[258] = 0;
        GameData.current.MomoEvent[259] = 0;
        GameData.current.MomoEvent[260] = 0;
        GameData.current.MomoEvent[261] = 0;
        GameData.current.MomoEvent[262] = 0;
        GameData.current.MomoEvent[263] = 0;
        GameData.current.MomoEvent[264] = 0;
        GameData.current.MomoEvent[265] = 0;
        GameData.current.MomoEvent[266] = 0;
        GameData.current.MomoEvent[267] = 0;
        GameData.current.MomoEvent[268] = 0;
        GameData.current.MomoEvent[269] = 0;
        GameData.current.MomoEvent[270] = 0;
        GameData.current.MomoEvent[271] = 0;
        GameData.current.MomoEvent[272] = 0;
        GameData.current.MomoEvent[273] = 0;
        GameData.current.MomoEvent[274] = 0;
        GameData.current.MomoEvent[275] = 0;
        GameData.current.MomoEvent[276] = 0;
        GameData.current.MomoEvent[277] = 0;
        GameData.current.MomoEvent[278] = 0;
        GameData.current.MomoEvent[279] = 0;
        GameData.current.MomoEvent[280] = 0;
        GameData.current.MomoEvent[281] = 0;
        GameData.current.MomoEvent[282] = 0;
        GameData.current.MomoEvent[283] = 0;
        GameData.current.MomoEvent[284] = 0;
        GameData.current.MomoEvent[285] = 0;
        // Past 285, only scattered entries and the blocks 306 to 316 and 327 to 330 are reset.
        // Entries outside these lists are kept as they are.
        GameData.current.MomoEvent[292] = 0;
        GameData.current.MomoEvent[293] = 0;
        GameData.current.MomoEvent[295] = 0;
        GameData.current.MomoEvent[296] = 0;
        GameData.current.MomoEvent[298] = 0;
        GameData.current.MomoEvent[306] = 0;
        GameData.current.MomoEvent[307] = 0;
        GameData.current.MomoEvent[308] = 0;
        GameData.current.MomoEvent[309] = 0;
        GameData.current.MomoEvent[310] = 0;
        GameData.current.MomoEvent[311] = 0;
        GameData.current.MomoEvent[312] = 0;
        GameData.current.MomoEvent[313] = 0;
        GameData.current.MomoEvent[314] = 0;
        GameData.current.MomoEvent[315] = 0;
        GameData.current.MomoEvent[316] = 0;
        GameData.current.MomoEvent[327] = 0;
        GameData.current.MomoEvent[328] = 0;
        GameData.current.MomoEvent[329] = 0;
        GameData.current.MomoEvent[330] = 0;

        // Each item definition is looked up by key and removed from the shared inventory. Items
        // not named here stay with the player.
        GameData.inventory.Remove(GameData.itemDatabase.GetItemDef("almuitem"));
        GameData.inventory.Remove(GameData.itemDatabase.GetItemDef("churchkey"));
        GameData.inventory.Remove(GameData.itemDatabase.GetItemDef("churchkey2"));
        GameData.inventory.Remove(GameData.itemDatabase.GetItemDef("gardenkey"));
        GameData.inventory.Remove(GameData.itemDatabase.GetItemDef("thiefkey"));
        GameData.inventory.Remove(GameData.itemDatabase.GetItemDef("cellarkey1f"));
        GameData.inventory.Remove(GameData.itemDatabase.GetItemDef("cellarkey2f"));
        GameData.inventory.Remove(GameData.itemDatabase.GetItemDef("cellarkey3f"));
        GameData.inventory.Remove(GameData.itemDatabase.GetItemDef("cellarkey5f"));
        GameData.inventory.Remove(GameData.itemDatabase.GetItemDef("royalremains"));
        GameData.inventory.Remove(GameData.itemDatabase.GetItemDef("idol"));
        GameData.inventory.Remove(GameData.itemDatabase.GetItemDef("itemthrust"));
        GameData.inventory.Remove(GameData.itemDatabase.GetItemDef("itemsuper"));
        GameData.inventory.Remove(GameData.itemDatabase.GetItemDef("itemdash"));
        GameData.inventory.Remove(GameData.itemDatabase.GetItemDef("itemuppercut"));

        // Incremented rather than set, so each activation raises it by one: 0 becomes 1 on the
        // first run, 1 becomes 2 on the next.
        GameData.current.MomoEvent[100]++;

        // The scene name and spawn position are static fields, and they are assigned before
        // LoadMap is called below.
        DebugMapSelector.debugOption = false;
        DebugMapSelector.sc_load_name = "ChurchA";
        // Spawn point used for ChurchA: x 1, y 4, z -100.
        DebugMapSelector.spawn_pos = new Vector3(1f, 4f, -100f);
        // Velocities are cleared and the position locked so the player does not drift or fall
        // while the map changes.
        p3d.ClearVelocities(true);
        p3d.LockedPosition = true;
        // LoadMap is called before the loading screen flag is raised. Both objects are reached
        // through MainScr's shared references.
        MainScr.MapSelectorObj.GetComponent<DebugMapSelector>().LoadMap();
        MainScr.LoadingScreenObj.GetComponent<LoadingScreen>().loading = true;
    }

    /// <summary>
    /// Builds a fresh dialogue sequence on each talk. Everything pushed here runs in push order
    /// once init is called.
    /// </summary>
    public override void OnTalk()
    {
        // Stops the player's motion before the dialogue begins.
        p3d.ClearVelocities(true);
        
        DialogueManager dialogueScr = main.GetComponent<DialogueManager>();
        // A zero offset, so the text sits at its default position. The Vector3 is converted
        // implicitly to a Vector2.
        Vector2 TextOffset = new Vector3(0, 0);

        // A 30-unit pause comes before the voice, speaker and text entries.
        dialogueScr.push(new DialogueWait(30));
        dialogueScr.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));
        dialogueScr.push(new DialogueSetSpeaker(MainScr.GetString("character_00")));
        dialogueScr.push(new DialogueText(MainScr.GetString("sys_dia52"), TextOffset));
        // Options are the confirm string at index 0 and the back string at index 1. The final
        // argument, -1, is passed as given.
        DialogueQuestion dialogueQuestion = new DialogueQuestion(MainScr.GetString("sys_dia54"), new string[] { MainScr.GetString("sys_dia53"), MainScr.GetString("ui_back") }, -1);

        dialogueScr.push(dialogueQuestion);
            // The action is attached to the question object already queued above, so adding it
            // after the push still takes effect. The back option has nothing attached and just
            // moves on.
            dialogueQuestion.push(0, new DialogueFunction(
                delegate ()
                {
                    ActivateNewGamePlus();
                }
                ));

        // Two 20-unit waits end the sequence, the second passing false as its extra argument.
        dialogueScr.push(new DialogueWait(20));
        dialogueScr.push(new DialogueWait(20, false));

        // Nothing runs until init starts the queued sequence.
        dialogueScr.init();
    }
}
