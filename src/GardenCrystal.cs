/*
 * Handles a breakable crystal tied to one MomoEvent slot. Start removes it if that slot is already
 * 1. Break sets the slot, queues a system message and leaves its effects and sound behind before
 * destroying the object.
 */
using UnityEngine;

//  ===--------------------------------------------------===
/// Garden Crystal  - Saves Momo somewhere
//  ===--------------------------------------------------===

public class GardenCrystal : DestroyableObject
{
    public int CrystalFlag;
    protected override void Start()
    {
        base.Start();
        if (GameData.current.MomoEvent[CrystalFlag] == 1)
        {
            Destroy(gameObject);
        }

    }

    protected override void Break()
    {
        if (!broken)
        {
            // The slot is written before the check below. So if CrystalFlag is one of 151 to 154
            // and the other three are already 1, this break produces the sys_dia59 message.
            GameData.current.MomoEvent[CrystalFlag] = 1;

            GameObject main = MainScr.MainObj;
            DialogueManager dialogue = main.GetComponent<DialogueManager>();
            Vector3 temp = new Vector3(0, 0, 0);

            dialogue.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));
            dialogue.push(new DialogueSetSpeaker(MainScr.GetString("character_00")));
            dialogue.push(new DialogueWait(70, false));

            if (GameData.current.MomoEvent[151] == 1 && GameData.current.MomoEvent[152] == 1 && GameData.current.MomoEvent[153] == 1 && GameData.current.MomoEvent[154] == 1)
            {
                dialogue.push(new DialogueTextWait(MainScr.GetString("sys_dia59"), temp, 180f, false));
            }
            else
            {
                dialogue.push(new DialogueTextWait(MainScr.GetString("sys_dia58"), temp, 180f, false));
            }


            dialogue.init();

            Controller.setRumble(0.5f, 0.5f, 0.15f, 0);

            // DestructionFXs is unparented and the sound is played on a separate instance, so both
            // outlive the crystal once it is destroyed.
            DestructionFXs.transform.gameObject.SetActive(true);
            DestructionFXs.transform.parent = null;
            soundInstance = Instantiate(soundPrefab);
            soundInstance.transform.position = transform.position;
            MainScr.audioHandler.PlayOneShot(soundInstance.GetComponent<AudioSource>(), death_sfx2, AudioHandler.AudioType.SFX, false, true, 0f);
            Destroy(gameObject);
            // Destroy is deferred to the end of the frame, so this flag is still set and blocks a
            // second Break call in the same frame.
            broken = true;
        }
    }

}
