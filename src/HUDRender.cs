/*
 * Fades the HUD's CanvasGroup by the global mode MainScr.hudDisplay: mode 0 hides it, mode 2 shows
 * it, and mode 1 shows it for three seconds after HP, money or status effects change, or while a
 * notification, tutorial, shop or level-up is active, then fades it out. Refresh restarts that
 * window.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class HUDRender : MonoBehaviour
{
	CanvasGroup canvasGroup;
	DialogueManager dialogueManager;
	float timer;
	const float timerMax = 3f;
	int status_effects;

    /// <summary>
    /// -1 forces the mode branch on the first frame.
    /// </summary>
    int displayHUD = -1;
	/// <summary>
	/// -1 makes the first changeable-mode pass count as a change.
	/// </summary>
	float prev_hp = -1, prev_money = -1;

	// Use this for initialization
	void Awake()
	{
		canvasGroup = GetComponent<CanvasGroup>();
	}

	void Start()
	{
		dialogueManager = MainScr.MainObj.GetComponent<DialogueManager>();
	}

	// Update is called once per frame
	void Update()
	{
		if (displayHUD == -1 || displayHUD != MainScr.hudDisplay)
		{
			displayHUD = MainScr.hudDisplay;

			if (displayHUD == 0) //HUD fully hidden
			{
				canvasGroup.alpha = 0f;
			}
			else if (displayHUD == 2) //Always HUD
			{
				canvasGroup.alpha = 1f;
			}
			timer = 0f;
        }
		else if (displayHUD == 1) //Changeable HUD
		{
            bool isShop = dialogueManager.IsShop;
            bool isLevelUp = dialogueManager.IsLevelUp;

            // Only a rise in the status-effect count triggers; a drop does not.
            if (prev_hp != Platformer3D.player_hp || prev_money != Platformer3D.player_money || FranChatNotification.active || TutorialMessage.visible || isShop || isLevelUp || (status_effects != Platformer3D.status_effects.Count && Platformer3D.status_effects.Count > status_effects))
			{
				timer = timerMax;
			}

			prev_hp = Platformer3D.player_hp;
			prev_money = Platformer3D.player_money;
			status_effects = Platformer3D.status_effects.Count;

			if (timer > 0f)
			{
				canvasGroup.alpha = 1f;
			}
			else
			{
				// 60 × 0.1 gives 6 alpha per second, so a full fade takes about a sixth of a
				// second.
				canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, 0f, 60f * Time.deltaTime * 0.1f);
			}

			timer = Mathf.MoveTowards(timer, 0f, Time.deltaTime);
		}
	}

	public void Refresh()
	{
		if (displayHUD == 1)
		{
			timer = timerMax;
		}
	}

	public bool IsVisible()
	{
		if (canvasGroup.alpha > 0)
			return true;
		return false;
	}
}
