/*
 * On talk, stops the player's movement, then queues a short wait, the system voice and one text
 * line shown 2.5 units above this object, and starts the dialogue.
 */
using UnityEngine;
using UnityEngine.UI;

//  ===--------------------------------------------------===
/// Garden NPC
//  ===--------------------------------------------------===

public class GardenNoteNPC : BaseNPC
{
    public override void OnTalk()
    {
        p3d.ClearVelocities(true);

        DialogueManager dialogue = main.GetComponent<DialogueManager>();
        Vector3 temp = new Vector3(0, 0, 0);
        dialogue.push(new DialogueWait(30));

        dialogue.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));
        dialogue.push(new DialogueText(MainScr.GetString("garden_statue01"), gameObject, new Vector2(0, 2.5f), true, true)); ;


        dialogue.init();

    }
}
