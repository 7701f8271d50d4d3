/*
 * A hint prop: talking to it clears p3d's velocities and queues a wait, the system voice and the
 * localized line pass_hint01, shown one unit above the object.
 */
using UnityEngine;

public class BGNote4NPC : BaseNPC
{
    public override void OnTalk()
    {
        p3d.ClearVelocities(true);

        //start dialogue        
        DialogueManager dm = main.GetComponent<DialogueManager>();

        Vector3 temp = new Vector3(0, 0, 0);

        dm.push(new DialogueWait(30));
        dm.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));
        dm.push(new DialogueText(MainScr.GetString("pass_hint01"),
            transform.gameObject, new Vector2(0, 1), true));
        dm.init();
    }
}
