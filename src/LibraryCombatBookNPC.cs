/*
 * Presents a menu of combat topics: talking stops the player, then queues a question with seven
 * choices whose answers are paged text shown above this object. The last choice closes the
 * dialogue through EndReading.
 */
using UnityEngine;

public class LibraryCombatBookNPC : BaseNPC
{
	/// <summary>
	/// Ends the dialogue only if one is active.
	/// </summary>
	public void EndReading() {
		if (main.GetComponent<DialogueManager>().IsActive)
			main.GetComponent<DialogueManager>().EndDialogue(true, true);
	}

	public override void OnTalk() {
		
    // Stops the player's movement before the menu opens.
    p3d.ClearVelocities (true);
    DialogueManager d = main.GetComponent<DialogueManager>();
    d.push(new DialogueWait(30));
    d.push(new DialogueVoice(MainScr.GetVoice(Voice.System)));
    // Choice index i pushes into branch i below, so strings and branches must stay aligned:
    // choices 0 to 5 show 4, 2, 2, 3, 2 and 1 pages, and choice 6 ends reading.
    DialogueQuestion question = new DialogueQuestion("", new string[7] {
      MainScr.GetString("combat_dia01"),
      MainScr.GetString("combat_dia02"),
      MainScr.GetString("combat_dia03"),
      MainScr.GetString("combat_dia04"),
      MainScr.GetString("combat_dia05"),
      MainScr.GetString("combat_dia06"),
      MainScr.GetString("prop_dia04")
    }, -1);
    d.push(question);
    // Each page is placed 2.5 units above this object.
    question.push(0, new DialogueText(MainScr.GetString("combat_dia01_1"), gameObject, new Vector2(0, 2.5f), true));
    question.push(0, new DialogueText(MainScr.GetString("combat_dia01_2"), gameObject, new Vector2(0, 2.5f), true));
    question.push(0, new DialogueText(MainScr.GetString("combat_dia01_3"), gameObject, new Vector2(0, 2.5f), true));
    question.push(0, new DialogueText(MainScr.GetString("combat_dia01_4"), gameObject, new Vector2(0, 2.5f), true));
    question.push(1, new DialogueText(MainScr.GetString("combat_dia02_1"), gameObject, new Vector2(0, 2.5f), true));
    question.push(1, new DialogueText(MainScr.GetString("combat_dia02_2"), gameObject, new Vector2(0, 2.5f), true));
    question.push(2, new DialogueText(MainScr.GetString("combat_dia03_1"), gameObject, new Vector2(0, 2.5f), true));
    question.push(2, new DialogueText(MainScr.GetString("combat_dia03_2"), gameObject, new Vector2(0, 2.5f), true));
    question.push(3, new DialogueText(MainScr.GetString("combat_dia04_1"), gameObject, new Vector2(0, 2.5f), true));
    question.push(3, new DialogueText(MainScr.GetString("combat_dia04_2"), gameObject, new Vector2(0, 2.5f), true));
    question.push(3, new DialogueText(MainScr.GetString("combat_dia04_3"), gameObject, new Vector2(0, 2.5f), true));
    question.push(4, new DialogueText(MainScr.GetString("combat_dia05_1"), gameObject, new Vector2(0, 2.5f), true));
    question.push(4, new DialogueText(MainScr.GetString("combat_dia05_2"), gameObject, new Vector2(0, 2.5f), true));
    question.push(5, new DialogueText(MainScr.GetString("combat_dia06_1"), gameObject, new Vector2(0, 2.5f), true));
    question.push(6, new DialogueFunction(EndReading));
    d.init();
    
  }
}
