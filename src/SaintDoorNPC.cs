/*
 * Works as a door that can be opened once event 228 is 1 and is marked open by event 227. While
 * 227 is 0, talking shows the first line and, if 228 is 1, asks a two-option question whose option
 * 0 calls OpenDoor. Once 227 is set, talking shows the third line instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class SaintDoorNPC : BaseNPC
{
	public GameObject PoemeAmeliaCutsceneOBJ;
	public Door door;

	void OpenDoor()
	{
		GameData.inventory.Remove(GameData.itemDatabase.GetItemDef("idol"));
		this.door.DoorDisplacement = new Vector3(0, -3, 0);
		// Setting 227 sends every later talk down the else branch, so the question is not asked
		// again.
		GameData.current.MomoEvent[227] = 1;
		PoemeAmeliaCutsceneOBJ.transform.GetComponent<BoxCollider>().enabled = true;
	}

	public override void OnTalk()
	{
		p3d.ClearVelocities(true);
		DialogueManager d = main.GetComponent<DialogueManager>();

		d.push(new DialogueWait(30));
		d.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));
		if (GameData.current.MomoEvent[227] == 0)
		{
			d.push(new DialogueText(MainScr.GetString("castle_door01"), this.transform.gameObject, new Vector2(0, 1.5f)));
			if (GameData.current.MomoEvent[228] == 1)
			{
				DialogueQuestion temp1 = new DialogueQuestion(MainScr.GetString("castle_door02"), new string[2] { MainScr.GetString("sys_dia04"), MainScr.GetString("sys_dia05") }, -1);

				d.push(temp1);

				temp1.push(0, new DialogueFunction(OpenDoor));
			}
		}
		else
		{
			d.push(new DialogueText(MainScr.GetString("castle_door03"), this.transform.gameObject, new Vector2(0, 1.5f)));
		}
		d.init();
	}
}
