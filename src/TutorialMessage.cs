/*
 * Shows or hides the HUD tutorial prompt from the static visible flag and text key, which
 * TutorialMessagePrompt sets. FixedUpdate fades the group, text and box, sizes the text to the box
 * width minus the icon width, and slides the spacing in with an eased lerpState. UpdateButtonIcon,
 * run by prompts and on the UpdateInputs event, picks the keyboard or gamepad icon for key and
 * sets buttonWidth, which later frames read.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TutorialMessage : MonoBehaviour 
{

	public Color alpha;
	public Color alpha2;

	/// <summary>
	/// String key resolved through MainScr.GetString on every visible frame, so a changed key shows
	/// up on the next tick.
	/// </summary>
	public static string text = "prompt_01";
	private static float textPadding = 304f;

	public Controller.Keys key;

	private CanvasGroup canvasGroup;
	private Image box;

	public TMPro.TMP_Text promptText;
	public Image buttonIcon;
	public TMPro.TMP_Text buttonText;

	private RectTransform promptTextRT;
	private RectTransform promptBoxRT;

	private HorizontalLayoutGroup layoutGroup;

	public static TutorialMessagePrompt messagePrompt;

	/// <summary>
	/// Static, so one shared prompt state is driven by every TutorialMessagePrompt.
	/// </summary>
	public static bool visible;
	private float lerpState;
	private float lerpOffset = 50;
	private float lerpSpeed = 0.05f;

	private float textOffset;
	private float IconOffset;

	private UnityAction inputUpdateEventListener;

	private float buttonWidth = 64;

	public static Sprite icon;

	// Use this for initialization
	void Awake ()
	{
		promptTextRT = promptText.GetComponent<RectTransform> ();
		// Child 0 is the box: its RectTransform, layout group and Image are all read from it.
		promptBoxRT = transform.GetChild (0).GetComponent<RectTransform> ();
		canvasGroup = GetComponent<CanvasGroup> ();
		canvasGroup.alpha = 0.0f;
		layoutGroup = transform.GetChild(0).GetComponent<HorizontalLayoutGroup> ();
		box = gameObject.transform.GetChild(0).GetComponent<Image>();
		alpha = promptText.color;
		alpha.a = 0.0f;
		alpha2.a = 0.0f;
		alpha2.r = 255.0f;
		alpha2.g = 255.0f;
		alpha2.b = 255.0f;
		IconOffset = 30;
		inputUpdateEventListener = new UnityAction(UpdateButtonIcon);
		// Re-running UpdateButtonIcon when inputs change keeps the shown key in step with
		// remapping.
		EventManager.StartListening ("UpdateInputs", inputUpdateEventListener);
	}

	void FixedUpdate()
	{
		float targetPadding = 50;

		if (visible) 
		{
			promptText.text = MainScr.GetString(text);
			// Box width 600 with left padding 20 gives 560, and with a 64-wide button the text
			// gets 496.
			float promptWidth = (promptBoxRT.sizeDelta.x - layoutGroup.padding.left * 2);
			Vector2 currentPadding = promptTextRT.sizeDelta;
			currentPadding.x =  promptWidth - buttonWidth;
			promptTextRT.sizeDelta = currentPadding;

			CanvasRenderer renderer = buttonIcon.GetComponent<CanvasRenderer> ();
			// Without a sprite the icon is made invisible and no padding is reserved for it.
			if (buttonIcon.sprite == null) 
			{
				renderer.SetAlpha (0);
				targetPadding = 0;
			} 
			else 
			{
				renderer.SetAlpha (1);
			}


			// Rates are per 60 fps frame scaled by deltaTime: 0.1 per frame reaches full opacity
			// in about 1/6 s at any frame rate.
			canvasGroup.alpha = Mathf.MoveTowards (canvasGroup.alpha, 1, 0.1f * Time.deltaTime * 60.0f);

			// Text alpha stops rising near 0.8 and the box near 0.9; the last step can overshoot
			// slightly.
			if (alpha.a < 0.8f) 
			{
				alpha.a += 0.051f * Time.deltaTime * 60.0f;
			}

			if (alpha2.a < 0.9f) 
			{
				alpha2.a += 0.1f * Time.deltaTime * 60.0f;
			}

			promptText.color = alpha;
			box.color = alpha2;
			buttonIcon.color = alpha2;

			textOffset = Mathf.Lerp (textOffset, targetPadding, 0.25f * Time.deltaTime * 60.0f);
		}
		else 
		{
			canvasGroup.alpha = Mathf.MoveTowards (canvasGroup.alpha, 0, 0.1f * Time.deltaTime * 60.0f);
			if (alpha2.a > 0)
			{
				alpha2.a -= 0.1f * Time.deltaTime * 60.0f;
			}

			if (alpha.a > 0)
			{
				alpha.a -= 0.1f * Time.deltaTime * 60.0f;
			}

			promptText.color = alpha;
			box.color = alpha2;
			buttonIcon.color = alpha2;
			targetPadding = 0;
			textOffset = 0;
		}

		// lerpState climbs at 3 per second, about 1/3 s to 1, and resets only when fully faded, so
		// each new showing slides in again.
		if(canvasGroup.alpha > 0)
		{
			lerpState = Mathf.MoveTowards(lerpState, 1, Time.deltaTime * 60.0f * lerpSpeed);
		}
		else
		{
			lerpState = 0;
		}

		// spacing = 16 - 50 * (1 - eased value): -34 when the eased value is 0, 16 when it is 1.
		layoutGroup.spacing = 16 -lerpOffset * (1-Tween.CubicEaseOut(lerpState, 0, 1, 1));
	}

	public void UpdateButtonIcon()
	{
		HUDMain hud = MainScr.GameHUDObj.GetComponent<HUDMain>();

		if (key != Controller.Keys.None)
		{
			//Keyboards
			if (MainScr.inputType == 0)
			{
				//0 = single key; 1 = multikey
				int type = 0;
				Vector2 buttonSize = new Vector2(64, 64);
				KeyCode k = Controller.keyboardMapping[(int)key];
				string s = k.ToString();
				// keyStrings supplies a display label that replaces the raw KeyCode name.
				if (KeyConfigController.keyStrings.ContainsKey (k))
				{
					s = KeyConfigController.keyStrings [k];
				}
				//Dynamic size - Shift
				if (s.Length > 3)
				{
					type = 1;
					buttonSize = new Vector2(156.8f, 64f);
				}
				buttonIcon.sprite = hud.GetInputKeyboardSprite (type);
				buttonIcon.GetComponent<RectTransform> ().sizeDelta = buttonSize;

				buttonText.gameObject.SetActive (true);
				buttonText.text = s;
				buttonWidth = buttonSize.x;
			}
			else 
			{
				Vector2 buttonSize = new Vector2(64, 64);
				buttonIcon.GetComponent<RectTransform> ().sizeDelta = buttonSize;

				buttonIcon.sprite = hud.GetInputButtonSprite (Controller.gamepadMapping [(int)key]);
				buttonText.gameObject.SetActive (false);
				buttonText.text = string.Empty;
				buttonWidth = buttonSize.x;
			}

			// A missing sprite hides the icon and sets buttonWidth to 0, giving the text the full
			// box width.
			buttonIcon.gameObject.SetActive (buttonIcon.sprite == null ? false : true);

			if (buttonIcon.sprite == null)
			{
				buttonWidth = 0;
			}
		}
		else
		{
			buttonIcon.gameObject.SetActive (false);
			buttonWidth = 0;
		}
	}
}
