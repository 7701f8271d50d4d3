/*
 * A one-time pickup that raises the player's stats through a scripted dialogue sequence. Awake
 * destroys the object at once if its DestroyFlag event is already 1; otherwise it caches the main
 * object and the player's Platformer3D. On the first touch by a living player it clears the
 * player's velocities, swaps the field effect for the touch effect, and queues a dialogue. The
 * queue holds a voice, an item-get animation, the VitalityGet callback that sets the flag and
 * applies the bonuses, the text for each bonus, and an animation reset. A debug overlay labels the
 * object with its flag.
 */
using UnityEngine;

public class VitalityBlessing : MonoBehaviour
{
    /// <summary>
    /// Index into GameData.current.MomoEvent; a value of 1 there makes Awake destroy this object.
    /// </summary>
    public int DestroyFlag;
    public bool GivesHealth = true;
    public bool GivesATKandDEF;

    /// <summary>
    /// Set right after the dialogue starts, so entering the trigger again does nothing.
    /// </summary>
    public bool touched;

    public GameObject FieldFx;
    public GameObject TouchFx;
    public GameObject GetFx;

    GameObject main;
    Platformer3D p3d;

    void Awake()
    {
        if (GameData.current.MomoEvent[DestroyFlag] == 1)
        {
            Destroy(gameObject);
        }
        main = MainScr.MainObj;
        p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
    }

    /// <summary>
    /// Runs from the dialogue queue, not from the trigger, so the stats change at that point in the
    /// sequence and the flag is set there as well.
    /// </summary>
    void VitalityGet()
    {
        GameData.SetFlag(DestroyFlag, 1);
        if (GivesHealth)
        {
            // Max HP rises by 20 and both HP values refill to the new maximum: a max of 100
            // becomes 120, with 120 current.
            Platformer3D.player_maxhp += 20;
            Platformer3D.player_hp = Platformer3D.player_maxhp;
            Platformer3D.player_hp2 = Platformer3D.player_maxhp;
        }

        if (GivesATKandDEF)
        {
            // Flat bonuses: +6 physical attack, +7 physical defense, +4 magic attack and +7 magic
            // defense.
            Platformer3D.phys_attack += 6;
            Platformer3D.phys_defense += 7;
            Platformer3D.mag_attack += 4;
            Platformer3D.mag_defense += 7;
        }
        
        GetFx.transform.gameObject.SetActive(true);
        // The effect is placed where the player stands when the callback runs, not where the touch
        // happened.
        GetFx.transform.position = MainScr.PlayerObj.transform.position;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<PlayerScr>() && !Platformer3D.Dead && touched == false)
        {
            p3d.ClearVelocities(true);
            TouchFx.transform.gameObject.SetActive(true);
            TouchFx.transform.position = new Vector3(MainScr.PlayerObj.transform.position.x, MainScr.PlayerObj.transform.position.y + 1, MainScr.PlayerObj.transform.position.z);
            FieldFx.transform.gameObject.SetActive(false);

            DialogueManager dm = main.GetComponent<DialogueManager>();


            Vector3 pos = new Vector3(0, 0, 0);


            dm.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));
            // A 30-unit wait is queued only when the player is not grounded.
            if(p3d.Grounded==false)
            {
                dm.push(new DialogueWait(30));
            }
            dm.push(new DialogueAnimPlay(p3d.anim, "ItemGet1", -1, 0));
            dm.push(new DialogueAnimSetBool(p3d.anim, "ItemGet", true));
            dm.push(new DialogueFunction(VitalityGet));
            dm.push(new DialogueWait(30));
            // With both bonuses enabled, both texts are queued, health first.
            if(GivesHealth)
            {
                dm.push(new DialogueText(MainScr.GetString("itemget_06"), pos));
            }
            if (GivesATKandDEF)
            {
                dm.push(new DialogueText(MainScr.GetString("itemget_15"), pos));
            }
            dm.push(new DialogueAnimPlay(p3d.anim, "ItemGet2", -1, 0));
            dm.push(new DialogueAnimSetBool(p3d.anim, "ItemGet", false));
            dm.push(new DialogueWait(20));
            dm.push(new DialogueWait(20, false));

            // The whole queue is pushed before start is called.
            dm.start();
            touched = true;
        }
    }

    void OnGUI()
    {
        if (MainScr.sys_debug == 1)
        {
            string text = "flag: " + DestroyFlag;
            Rect rect = new Rect(0, 0, 300, 20);//Top Left
            Rect rect2 = new Rect(0, 0, 300, 20);
            Vector3 addPos = new Vector3(0, 0.5f, 0);
            Vector3 targetPoint = MainScr.MainCameraObj.WorldToScreenPoint(transform.position + addPos);
            rect.x = targetPoint.x + 0;
            // GUI y runs top-down while screen points run bottom-up, so the point is flipped with
            // Screen.height and raised by the label height. rect2 sits 1 pixel lower and is drawn
            // first in black, which puts a shadow under the white label.
            rect.y = Screen.height - targetPoint.y - rect.height + 0;
            rect2.x = targetPoint.x - 0;
            rect2.y = 1 + Screen.height - targetPoint.y - rect.height - 0;
            GUI.color = Color.black;
            GUI.Label(rect2, text);
            GUI.color = Color.white;
            GUI.Label(rect, text);
        }
    }
}
