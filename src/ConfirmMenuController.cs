/*
 * Runs a two-option confirmation menu inside the pause screen, updated independently of time
 * scale. While the menu is active, Update reads confirm, cancel and up/down input. Option 0 starts
 * a timed exit that shows the loading screen, then unloads the game scene and brings up the title
 * screen. Option 1, or cancel, hands control back to the pause screen's menu 4. A cursor slides
 * between rows 64 units apart, and the canvas fades toward full or zero alpha with active.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ConfirmMenuController : TimeScaleIndependentUpdate
{
	private int menuOptions = 2;

	private PauseScreen pauseScreen;

	private CanvasGroup canvasGroup;

	public bool active;

	public GameObject menu;

	public RectTransform selectRT;

	public int select;

	private int exiting;

	private float exitTimer;

	public MenuSelectStateTSI[] menuSelectStates;

	private Vector2 offsetPos = new Vector2(0f, -64f);

	private int prevSelect;

	private Vector2 prevPos;

	private Vector2 nextPos;

	private float state;

	private Vector2 origin;

	private bool hide = true;

	private MenuCursorTSI menuCursor;

	private string language_xml = "EN";

	private string[] xmlStringRef = new string[3] { "menu_return_title_confirm", "sys_dia04", "sys_dia05" };

	protected override void Awake()
	{
		pauseScreen = GetComponentInParent<PauseScreen>();
		canvasGroup = GetComponent<CanvasGroup>();
		origin = selectRT.anchoredPosition;
		prevPos = origin;
		// The cursor starts 64 units left of its row because hide begins true, so the first reveal
		// slides it in.
		prevPos.x += ((!hide) ? 0 : (-64));
		nextPos = prevPos;
		menuCursor = selectRT.GetComponent<MenuCursorTSI>();
	}

	private void Start()
	{
		language_xml = MainScr.language;
		UpdateStrings(forced: true);
	}

	protected override void Update()
	{
		base.Update();
		// Alpha moves 0.2 per frame at 60 fps, so a full fade takes about five frames.
		canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, active ? 1 : 0, 0.2f * deltaTime * 60f);
		if (active)
		{
			if (Controller.isButtonPressedUpdate(Controller.Keys.Confirm, true))
			{
				if (select == 0)
				{
					// Clearing active stops input handling and fades the menu out. Setting exiting
					// to 1 makes the else-if branch below drive the exit on later frames.
					active = false;
					MainScr.sys_cutscene = 1;
					ForestFog component = MainScr.MainCameraObj.GetComponent<ForestFog>();
					component.enabled = false;
					component.active = false;
					MainScr.MusicControllerObj.GetComponent<MusicController>().currentBGM = -1;
					MainScr.MusicControllerObj.GetComponent<MusicController>().StopSong();
					exiting = 1;
					exitTimer = 0f;
				}
				else if (select == 1)
				{
					pauseScreen.OpenMenu(4);
					pauseScreen.PlaySFX(2);
				}
			}
			else if (Controller.isButtonPressedUpdate(Controller.Keys.Cancel, true))
			{
				pauseScreen.OpenMenu(4);
				pauseScreen.PlaySFX(2);
			}
			else if (Controller.isButtonPressedUpdate(Controller.Keys.Down, false) || Controller.isButtonPressedUpdate(Controller.Keys.LDown, false))
			{
				// Selection wraps around: with two options, down from 1 gives 0 and up from 0
				// gives 1.
				select++;
				if (select >= menuOptions)
				{
					select = 0;
				}
				SetSelect(select);
				pauseScreen.PlaySFX(0);
			}
			else if (Controller.isButtonPressedUpdate(Controller.Keys.Up, false) || Controller.isButtonPressedUpdate(Controller.Keys.LUp, false))
			{
				select--;
				if (select < 0)
				{
					select = menuOptions - 1;
				}
				SetSelect(select);
				pauseScreen.PlaySFX(0);
			}
		}
		else if (exiting == 1)
		{
			// MoveTowards clamps at exactly 1, so the equality test is reached after about one
			// second of deltaTime. Setting exiting to 2 afterwards makes ReturnToTitle run only
			// once.
			exitTimer = Mathf.MoveTowards(exitTimer, 1f, deltaTime);
			MainScr.LoadingScreenObj.GetComponent<LoadingScreen>().loading = true;
			if (exitTimer == 1f)
			{
				ReturnToTitle();
				MainScr.LoadingScreenObj.GetComponent<LoadingScreen>().loading = false;
				exiting = 2;
			}
		}
		if (prevSelect != select)
		{
			prevPos = selectRT.anchoredPosition;
			// Each index sits 64 units lower, and a hidden cursor parks 64 units left. For
			// example, select 1 while shown targets (origin.x, origin.y - 64).
			nextPos = new Vector2(origin.x - ((!hide) ? 0 : 64), origin.y - 64 * select);
			state = 0f;
			prevSelect = select;
		}
		// The tween completes in 1/8 second, easing out when showing and easing in when hiding.
		state = Mathf.MoveTowards(state, 1f, deltaTime * 8f);
		if (!hide)
		{
			selectRT.anchoredPosition = Vector2.Lerp(prevPos, nextPos, Tween.CubicEaseOut(state, 0f, 1f, 1f));
		}
		else
		{
			selectRT.anchoredPosition = Vector2.Lerp(prevPos, nextPos, Tween.CubicEaseIn(state, 0f, 1f, 1f));
		}
	}

	public void SetActive(bool a)
	{
		active = a;
		if (active)
		{
			select = 0;
			SetSelect(0, immediate: true);
			UpdateStrings();
			exiting = 0;
			exitTimer = 0f;
		}
		else
		{
			// Hiding keeps the current select but resets prevSelect, so Update slides the cursor
			// left at its present row.
			SetSelect(-1);
		}
	}

	private void UpdateStrings(bool forced = false)
	{
		// Text is rebuilt only after a language change or when forced. TMP_Text children are
		// matched to xmlStringRef by their order in the hierarchy.
		if (!(language_xml == MainScr.language) || forced)
		{
			TMP_Text[] componentsInChildren = menu.GetComponentsInChildren<TMP_Text>();
			language_xml = MainScr.language;
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				if (i < xmlStringRef.Length)
				{
					string @string = MainScr.GetString(xmlStringRef[i]);
					componentsInChildren[i].text = @string;
				}
				else
				{
					Debug.LogWarningFormat("No XML String Reference found for text object '{0}' in ConfirmMenuController!", componentsInChildren[i].name);
					componentsInChildren[i].text = string.Empty;
				}
			}
		}
	}

	private void SetSelect(int s, bool immediate = false)
	{
		if (s >= 0)
		{
			if (hide)
			{
				hide = false;
				// Setting prevSelect to -1 makes Update start a fresh tween on the next frame.
				prevSelect = -1;
				if (menuCursor)
				{
					menuCursor.Reset();
				}
			}
			select = s;
		}
		else
		{
			hide = true;
			prevSelect = -1;
		}
		if (immediate)
		{
			Vector2 anchoredPosition = selectRT.anchoredPosition;
			// The cursor snaps vertically to its row and keeps its x, and this becomes the tween
			// start, so only the horizontal slide animates.
			anchoredPosition.y = select * 64 * -1 + origin.y;
			selectRT.anchoredPosition = anchoredPosition;
			prevPos = anchoredPosition;
			prevSelect = -1;
		}
		for (int i = 0; i < menuSelectStates.Length; i++)
		{
			// Only index s is marked selected, and none are marked while the cursor is hidden.
			menuSelectStates[i].selected = !hide && s == i;
		}
	}

	private void ReturnToTitle()
	{
		pauseScreen.Unpause(silent: true);
		MainScr.sys_combatpaused = 0f;
		MainScr.PlayerObj.GetComponent<Platformer3D>().GameEnd();
		MainScr.PlayerObj.transform.position = new Vector3(9999f, 9999f, 9999f);
		MainScr.MainObj.GetComponent<DialogueManager>().EndDialogue(false, false);
		MainScr.MainObj.GetComponent<DialogueManager>().EndDialogue(false, false);
		FranChat.Disable();
		ItemNotifications.active = false;
		Scene activeScene = SceneManager.GetActiveScene();
		// The unload runs asynchronously; the title screen is activated and reset without waiting
		// for it.
		SceneManager.UnloadSceneAsync(activeScene);
		Resources.UnloadUnusedAssets();
		MainScr.TitleScreenObj.transform.gameObject.SetActive(value: true);
		MainScr.TitleScreenObj.GetComponent<TitleScreen>().Reset();
	}
}
