/*
 * A note prop: when talked to, it clears p3d's velocities and queues a 30-unit wait, the system
 * voice and a single localized line, prop4_dia01, shown 2.5 units above itself.
 */
using UnityEngine;

public class BGNote3NPC : BaseNPC
{
    public override void OnTalk()
    {
        p3d.ClearVelocities(true);

        //start dialogue        
        DialogueManager dm = main.GetComponent<DialogueManager>();

        Vector3 temp = new Vector3(0, 0, 0);

        dm.push(new DialogueWait(30));
        dm.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));
        dm.push(new DialogueText(MainScr.GetString("prop4_dia01"),
            transform.gameObject, new Vector2(0, 2.5f), true));
        dm.init();
    }
}
