/*
 * Runs the game-over sequence. A step counter advanced in FixedUpdate fades in a title, a
 * background and three menu entries at set thresholds, then enables input and a sliding cursor for
 * retrying, returning to the title, or quitting. Colours are staged in the c array and copied onto
 * the Text and Image components every tick. SetSelect shows, hides or moves the cursor, and
 * FixedUpdate tweens the cursor toward a target rebuilt whenever the selection changes. Reset
 * rewinds everything to the hidden, transparent start state so the screen can run again. In
 * public-demo builds only the return-to-title choice is offered.
 */
using Fungus;
using UnityEngine;
using UnityEngine.UI;

public class GameOverScreen : MonoBehaviour
{
    public GameObject parent;
    public Image background;
    public Text[] textObj;

    /// <summary>
    /// Slots 0 to 3 hold the colours of textObj 0 to 3, and slot 4 holds the background colour;
    /// alpha is animated here and copied to the components.
    /// </summary>
    Color [] c;
    Vector3 origin;
    /// <summary>
    /// The counter starts negative so the first fade waits: at about 60 per second, going from -120
    /// to past 5 takes a little over two seconds.
    /// </summary>
    float resetStep = -120.0f;
    float step;

    private int menuOptions = 3;
    private int selectedOption;
    private bool allowInput;
    /// <summary>
    /// Horizontal offset of the menu entries, slid from 16 down to 0 as they appear.
    /// </summary>
    private float textOffset = 16.0f;

    private AudioSource source;
    public AudioClip[] sfx;

    private bool hide = true;
    private bool unloadedScene;

    private CanvasGroup canvasGroup;
    public MenuLineGenerator menuLineGenerator;
    public MenuSelectState[] menuSelectStates;
    private int prevSelect;
    private Vector2 prevPos;
    private Vector2 nextPos;
    private float state;
    private MenuCursor menuCursor;
    private float menuAlpha;

    void Start()
    {
        canvasGroup = transform.parent.GetComponent<CanvasGroup>();
        source = GetComponent<AudioSource>();
        origin = transform.localPosition;
        prevPos = origin;
        // A hidden cursor sits 64 units left of its visible position.
        prevPos.x += (hide ? -64 : 0);
        nextPos = prevPos;
        menuCursor = GetComponent<MenuCursor>();
        step = resetStep;
        menuAlpha = 0.0f;
        canvasGroup.alpha = menuAlpha;
        c = new Color[64];
        c[0] = textObj[0].color;
        c[1] = textObj[1].color;
        c[2] = textObj[2].color;
        c[3] = textObj[3].color;
        c[4] = background.color;

        // In a public demo the menu has one option, and the selection is pinned to index 1, the
        // return-to-title case.
        if (MainScr.publicDemo)
        {
            menuOptions = 1;

            selectedOption = 1;
            SetSelect(selectedOption, true);
            textObj[1].gameObject.SetActive(false);
            textObj[3].gameObject.SetActive(false);

            menuLineGenerator.AddLines(1, -1.0f);
            menuLineGenerator.AddLines(1, -1.0f, false);
        }
        else
        {
            menuLineGenerator.lines = menuOptions;
            menuLineGenerator.Generate();
        }
    }

    public void Reset()
    {
        step = resetStep;
        selectedOption = 0;
        allowInput = false;
        textOffset = 16.0f;
        // Index -1 hides the cursor, and immediate snaps it into place instead of tweening.
        SetSelect(-1, true);
        menuAlpha = 0;
        canvasGroup.alpha = menuAlpha;

        c[0].a = 0.0f;
        c[1].a = 0.0f;
        c[2].a = 0.0f;
        c[3].a = 0.0f;
        c[4].a = 0.0f;

        textObj[0].color = c[0];
        textObj[1].color = c[1];
        textObj[2].color = c[2];
        textObj[3].color = c[3];
        background.color = c[4];

        if (menuOptions == 2)
        {
            textObj[3].gameObject.SetActive(false);
        }

        if (MainScr.publicDemo)
        {
            textObj[1].gameObject.SetActive(false);
            textObj[3].gameObject.SetActive(false);
            selectedOption = 1;
            SetSelect(selectedOption, true);
        }
    }

    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so step grows by about 60 per
        // second, one unit per 1/60 s.
        step += 60.0f * Time.deltaTime;

        if (step > 5.0f)
        {
            // close any existing dialogue the player may have been reading
            if (MainScr.MainObj.GetComponent<DialogueManager>().IsActive)
            {
                MainScr.MainObj.GetComponent<DialogueManager>().EndDialogue(true, true);
            }

            // Alpha rises by 0.05 per 1/60 s, so a fade from 0 to 1 takes about a third of a
            // second.
            if (c[0].a < 1.0f)
                c[0].a += 0.05f * Time.deltaTime * 60.0f;

            if(c[4].a < 1.0f)
                c[4].a += 0.05f * Time.deltaTime * 60.0f;
        }

        if (step > 65.0f)
        {
            if (c[1].a < 1.0f)
                c[1].a += 0.05f * Time.deltaTime * 60.0f;

            // Moves at 60 units per second, so the 16-unit slide finishes in about a quarter of a
            // second.
            textOffset = Mathf.MoveTowards(textOffset, 0.0f, 1.0f * 60.0f * Time.deltaTime);
        }

        // The allowInput guard makes this block run once per showing; Reset clears the guard for
        // the next showing.
        if (step > 70.0f && !allowInput)
        {
            // hide player sprite
            MainScr.PlayerObj.transform.position = new Vector3(9999.0f, 9999.0f, 9999.0f);
            MainScr.ResetAllNPCS();
            allowInput = true;

            if(MainScr.publicDemo)
            {
                SetSelect(1, true);
            }
            else SetSelect(0, false);
        }

        if (step > 80.0f && c[2].a < 1.0f)
            c[2].a += 0.05f * Time.deltaTime * 60.0f;

        if (step > 90.0f && c[3].a < 1.0f)
            c[3].a += 0.05f * Time.deltaTime * 60.0f;


        // update visuals
        textObj[1].transform.localPosition = new Vector3(textOffset, textObj[1].transform.localPosition.y, textObj[1].transform.localPosition.z);
        textObj[2].transform.localPosition = new Vector3(textOffset, textObj[2].transform.localPosition.y, textObj[2].transform.localPosition.z);
        textObj[3].transform.localPosition = new Vector3(textOffset, textObj[3].transform.localPosition.y, textObj[3].transform.localPosition.z);

        textObj[0].color = c[0];
        textObj[1].color = c[1];
        textObj[2].color = c[2];
        textObj[3].color = c[3];
        background.color = c[4];


        if (allowInput)
        {

            // Confirm acts on the index: 0 retries, 1 returns to the title screen, and 2 quits the
            // application.
            if (Controller.isButtonPressed(Controller.Keys.Confirm))
            {
                switch (selectedOption)
                {
                    case 0:
                        // Reset runs first so that the next showing starts again from the
                        // beginning of the sequence.
                        Reset();
                        MainScr.PlayerObj.GetComponent<AudioSource>().Stop();
                        MainScr.PlayerObj.GetComponent<Platformer3D>().dead_step = 0.0f;
                        MainScr.PlayerObj.GetComponent<Platformer3D>().DeadCheck = false;
                        MainScr.PlayerObj.GetComponent<Platformer3D>().DeadCheck2 = false;
                        MainScr.PlayerObj.GetComponent<Platformer3D>().DeadCheck3 = false;
                        Platformer3D.Dead = false;

                        // load the save if one exists, else restart
                        if(SaveLoad.CheckSaveFile(MainScr.saveSlot))
                        {
                            SaveLoad.LoadData(MainScr.saveSlot);
                            MainScr.LoadingScreenObj.GetComponent<LoadingScreen>().loading = true;
                        }
                        else
                        {
                            MainScr.TitleScreenObj.GetComponent<TitleScreen>().StartGame();
                        }

                        unloadedScene = false;

                        parent.transform.gameObject.SetActive(false);

                        break;

                    case 1:
                        Reset();
                        MainScr.PlayerObj.GetComponent<AudioSource>().Stop();
                        // Unlike retry, this path also restores the player's default stats before
                        // showing the title screen.
                        MainScr.PlayerObj.GetComponent<Platformer3D>().DefaultStats();
                        MainScr.PlayerObj.GetComponent<Platformer3D>().dead_step = 0.0f;
                        MainScr.PlayerObj.GetComponent<Platformer3D>().DeadCheck = false;
                        MainScr.PlayerObj.GetComponent<Platformer3D>().DeadCheck2 = false;
                        MainScr.PlayerObj.GetComponent<Platformer3D>().DeadCheck3 = false;
                        Platformer3D.Dead = false;
                        MainScr.TitleScreenObj.transform.gameObject.SetActive(true);
                        MainScr.TitleScreenObj.GetComponent<TitleScreen>().Reset();
                        unloadedScene = false;

                        parent.transform.gameObject.SetActive(false);

                        break;
                    case 2:
                        Application.Quit();
                        break;
                }
                
            }
            else if (Controller.isButtonPressed(Controller.Keys.Up) || Controller.isButtonPressed(Controller.Keys.LUp))
            {
                MainScr.audioHandler.PlayOneShot(source, sfx[0], AudioHandler.AudioType.SFX);

                if(MainScr.publicDemo)
                {
                    selectedOption = 1;
                }
                else
                {
                    // Up wraps from the first option to the last: with three options, 0 becomes 2.
                    selectedOption--;
                    if (selectedOption < 0)
                    {
                        selectedOption = menuOptions - 1;
                    }
                }


                SetSelect(selectedOption);
            }
            else if (Controller.isButtonPressed(Controller.Keys.Down) || Controller.isButtonPressed(Controller.Keys.LDown))
            {
                MainScr.audioHandler.PlayOneShot(source, sfx[0], AudioHandler.AudioType.SFX);

                if (MainScr.publicDemo)
                {
                    selectedOption = 1;
                }
                else
                {
                    // Down wraps from the last option back to 0.
                    selectedOption++;
                    if (selectedOption > menuOptions - 1)
                    {
                        selectedOption = 0;
                    }
                }



                SetSelect(selectedOption);
            }

        }


        if (allowInput)
        {
            // Fades the whole menu in at 8 per second, so it is fully shown about 0.125 s after
            // input opens.
            menuAlpha = Mathf.MoveTowards(menuAlpha, 1.0f, Time.deltaTime * 8.0f);
            canvasGroup.alpha = menuAlpha;
        }

        // A changed selection, or prevSelect forced to -1 by SetSelect, rebuilds the tween. It
        // starts from the current position and targets origin.y minus 64 per option, so option 2
        // targets 128 below origin, shifted 64 left while hidden.
        if (prevSelect != selectedOption)
        {
            prevPos = transform.localPosition;
            nextPos = new Vector2(origin.x - (hide ? 64 : 0), origin.y - 64 * selectedOption);
            state = 0.0f;

            prevSelect = selectedOption;
        }



        // state goes from 0 to 1 in an eighth of a second; showing eases out and hiding eases in.
        state = Mathf.MoveTowards(state, 1.0f, Time.deltaTime * 8.0f);
        if (!hide)
        {
            transform.localPosition = Vector2.Lerp(prevPos, nextPos, Tween.CubicEaseOut(state, 0.0f, 1.0f, 1.0f));
        }
        else
        {
            transform.localPosition = Vector2.Lerp(prevPos, nextPos, Tween.CubicEaseIn(state, 0.0f, 1.0f, 1.0f));
        }
    }

    /// <summary>
    /// An s of 0 or more selects that option and, if the cursor was hidden, shows it and resets the
    /// MenuCursor. A negative s hides the cursor and leaves selectedOption unchanged.
    /// </summary>
    void SetSelect(int s, bool immediate = false)
    {
        if (s >= 0)
        {
            if (hide)
            {
                hide = false;
                prevSelect = -1;

                if (menuCursor)
                {
                    menuCursor.Reset();
                }
            }

            selectedOption = s;
        }
        else
        {
            hide = true;
            prevSelect = -1;
        }

        // An immediate move always places the cursor at the hidden x, 64 left of origin, and
        // clears prevSelect, so the next FixedUpdate tweens it in from there.
        if (immediate)
        {
            Vector2 pos = origin;
            pos.x -= (64);
            pos.y += (selectedOption * 64 * -1);
            transform.localPosition = pos;
            prevPos = pos;
            prevSelect = -1;
        }

        // Only the entry whose index equals s is marked selected, and no entry is marked while the
        // cursor is hidden.
        for (int i = 0; i < menuSelectStates.Length; i++)
        {
            if (menuSelectStates[i] != null)
            {
                menuSelectStates[i].selected = ((!hide) && (s == i));
            }
        }
    }
}
