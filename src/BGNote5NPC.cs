/*
 * A note prop: talking to it clears p3d's velocities and queues a wait, the system voice and the
 * localized line prop5_dia01, placed by position instead of attached to an object.
 */
using UnityEngine;

public class BGNote5NPC : BaseNPC
{
    public override void OnTalk()
    {
        p3d.ClearVelocities(true);

        //start dialogue        
        DialogueManager dm = main.GetComponent<DialogueManager>();

        Vector3 temp = new Vector3(0, 0, 0);

        dm.push(new DialogueWait(30));
        dm.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));
        dm.push(new DialogueText(MainScr.GetString("prop5_dia01"),
            (Vector2)temp));
        dm.init();
    }
}
