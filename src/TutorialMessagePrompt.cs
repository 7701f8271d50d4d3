/*
 * Trigger that shows the shared tutorial prompt while the player is inside. Entering outside
 * cutscenes sets TutorialMessage's static text and visible flag, then pushes key to the HUD's
 * TutorialMessage and refreshes its icon; exiting hides it.
 */
using UnityEngine;

public class TutorialMessagePrompt : MonoBehaviour 
{
	private TutorialMessage tutorialMessage;
	public bool AlwaysTrigger;

	public string text = "prompt_01";
	public string text2 = "prompt_01";
	public Controller.Keys key = Controller.Keys.None;

	public Sprite button;
	public Sprite button2;

	public bool textOnly;

	void Start()
	{
		tutorialMessage = MainScr.HUDMain.tutorialMessage;

		// Unless AlwaysTrigger is set, the prompt removes itself at start once MomoEvent[82] is 1.
		if (AlwaysTrigger == false && GameData.current.MomoEvent [82] == 1)
		{
			Destroy (gameObject);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent<PlayerScr> () && MainScr.sys_cutscene == 0) 
		{
			// The HUD reference is fetched again if Start found none.
			if (tutorialMessage == null) 
			{
				tutorialMessage = MainScr.HUDMain.tutorialMessage;
			}
			TutorialMessage.visible = true;
			TutorialMessage.text = text;

			tutorialMessage.key = key;
			tutorialMessage.UpdateButtonIcon();
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.GetComponent<PlayerScr> ()) 
		{
			TutorialMessage.visible = false;
		}
	}
}
