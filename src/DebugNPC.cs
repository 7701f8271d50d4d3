/*
 * A test NPC whose OnTalk queues a speaker, a localised test line and several long multi-line test
 * pages. Each page after the first two is preceded by a different voice, so one conversation plays
 * several voices in turn.
 */
using UnityEngine;
using UnityEngine.Events;

public class DebugNPC : BaseNPC
{

    GameObject main;


    // Use this for initialization
    void Awake()
    {
        main = MainScr.MainObj;
    }


    /// <summary>
    /// Items are pushed onto the DialogueManager in the order they should play, and init at the end
    /// starts the sequence. All pages share the zero offset.
    /// </summary>
    public override void OnTalk()
    {
        DialogueManager dMan = main.GetComponent<DialogueManager>();
        Vector3 offset3 = new Vector3(0, 0, 0);

        dMan.push(new DialogueSetSpeaker(MainScr.GetString("character_00")));    //Almu
        dMan.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl1)));

        dMan.push(new DialogueText(MainScr.GetString("dialogue_test"), offset3));
        // '#' starts a new line in the box, so each text here is one page of three lines.
        dMan.push(new DialogueText("Testing, testing, testing, testing, testing, testing#Testing, testing, testing, testing, testing, testing"
            + "#Testing, testing, testing, testing, testing, testing", offset3));
        // Each DialogueVoice is queued directly before the page it precedes, so every following
        // page gets the voice named here.
        dMan.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl2)));
        dMan.push(new DialogueText("Testing, testing, testing, testing, testing, testing#Testing, testing, testing, testing, testing, testing"
            + "#Testing, testing, testing, testing, testing, testing", offset3));
        dMan.push(new DialogueVoice(MainScr.GetVoice(Voice.Girl3)));
        dMan.push(new DialogueText("Testing, testing, testing, testing, testing, testing#Testing, testing, testing, testing, testing, testing"
            + "#Testing, testing, testing, testing, testing, testing", offset3));
        dMan.push(new DialogueVoice(MainScr.GetVoice(Voice.Boy1)));
        dMan.push(new DialogueText("Testing, testing, testing, testing, testing, testing#Testing, testing, testing, testing, testing, testing"
            + "#Testing, testing, testing, testing, testing, testing", offset3));

        dMan.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));
        dMan.push(new DialogueText("Testing, testing, testing, testing, testing, testing#Testing, testing, testing, testing, testing, testing"
            + "#Testing, testing, testing, testing, testing, testing", offset3));

        dMan.init();
    }

}
