/*
 * Typewriter-style dialogue box built from one DialogueChar2 object per character. Init lays out
 * every letter at once through ResizeBox and SpawnLetter, which treat '#' as a line break and a
 * few symbols as zero-width style toggles. FixedUpdate then reveals letters through letterStep and
 * ShowLetter at the letterDelay rate, plays voice clips, and lets confirm or cancel reveal the
 * rest once skipping is allowed. The caller fades the box with decreaseAlpha or FadeOut, handles
 * answer choices with SetAnswers, ShowAnswerBox, HideAnswerBox and SetSelect, and destroys the
 * spawned letters with Unload.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueBox : MonoBehaviour {

    public DialogueChar2 prefab;
    public DialogueChar2 tmpPrefab;
    public GameObject corner_sign;
    public GameObject letters;

    public bool done;
    public bool canClose;
    public bool isFading;
    public bool canSkip;
    public bool unskippable;
    public bool useTMPText;

    public float canvasHorizontalMargin;
    public float canvasVerticalOffset;

    public int letter_step;
    public int currentLetter;
    public int renderedLetters;
    public int letterDelay;
    /// <summary>
    /// Top-left text origin, set in Reset; every line starts at its x.
    /// </summary>
    private Vector2 tlcob = new Vector2(0, 0);

    public int voice_style;
    public int dia_style_shake;
    public int dia_style_colour;
    public int dia_size;

    public DialogueBoxGraphic BoxGraphic;
    public DialogueBoxAnswer BoxAnswer;
    public GameObject BoxTail;
    public DialogueBoxSpeaker speaker;
    public int textAlignment;

    int answerBoxWidth = 320;
    int answerBoxMargin = 32 + DialogueManager.textPadding;
    int answerBoxRowHeight = 48;
    int answerBoxFontSize = 48;

    float lineWidth = 0f;
    float totalWidth = 0f;
    float totalHeight = 0f;
    float currentLineHeight = 0f;
    float lineHeight = 0f;
    float padding = 0f;

    private string text = string.Empty;
    int ftScaling = 1;
    Vector2 cursorPosition = new Vector2(0, 0);

    List<DialogueChar2> answerChars = new List<DialogueChar2>();
	/// <summary>
	/// Holds one entry per character of text, in order, so an index into text is also an index
	/// here.
	/// </summary>
	List<DialogueChar2> dialogueChars = new List<DialogueChar2>();

    AudioSource source;
    public AudioClip[] voices;
    public DialogueVoiceObject voice;

    public bool mute;
    int RdmVoice;
    /// <summary>
    /// Seconds until the next voice clip may start; ShowLetter sets it and Update counts it down.
    /// </summary>
    float voice_step;

    float alpha = 1;

    bool initialized = false;

    public bool hideDuringPause = false;
    private bool hidden;
    private CanvasGroup canvasGroup;

    /// <summary>
    /// Every letter already exists before FixedUpdate starts revealing them; a null string becomes
    /// empty.
    /// </summary>
    public void Init(string str, int alignment = 0, bool tmpText = false)
    {
        source = GetComponent<AudioSource>();
        canvasGroup = GetComponent<CanvasGroup>();
        voice = null;
        textAlignment = alignment;
        useTMPText = tmpText;

        speaker.Init();
        speaker.Show();

        text = string.IsNullOrEmpty(str) ? string.Empty : str;
        Reset();
        ResizeBox();

        initialized = true;
    }

    /// <summary>
    /// Does nothing before Init; resets the flags and returns the answer box to its 320 base width,
    /// which SetAnswers only ever widens.
    /// </summary>
    public void SetDefaults()
    {
        if (!initialized)
            return;
        done = false;
        canClose = false;
        isFading = false;
        canSkip = false;
        unskippable = false;

        answerBoxWidth = 320;
    }

    public void Unload()
	{
        ClearList(answerChars);
        ClearList(dialogueChars);
    }

    void ClearList(List<DialogueChar2> list)
    {
        for (int i = list.Count - 1; i >= 0; i--)
        {
            if (list[i] != null)
                Destroy(list[i].gameObject);
            list.RemoveAt(i);
        }
    }

    void ResizeBox()
    {
        // One list per line: n '#' characters give n + 1 lists, and the '#' letters are spawned
        // but left out of every list.
        List<RectTransform>[] lines = new List<RectTransform>[text.Split('#').Length];
        for (int i = 0; i < lines.Length; i++)
            lines[i] = new List<RectTransform>();

        int lineidx = 0;
        for (int i = 0; i < text.Length; i++)
        {
            RectTransform line = SpawnLetter(i, true);

            if (text[i] == '#') lineidx++;
            else lines[lineidx].Add(line);
        }

        // Alignment 1 centres each line: with box width 800, tlcob.x 20, and a line from 20 to 380
        // whose last letter is 20 wide, lineW is 380 and the offset is (800 - 380) / 2 - 20 = 190,
        // so the line spans 210 to 590.
        if (textAlignment == 1)
        {
            for (int x = 0; x < lines.Length; x++)
            {
                if (lines[x].Count > 0)
                {
                    float totalW = BoxGraphic.GetComponent<RectTransform>().rect.width;
                    float lineW = lines[x][lines[x].Count - 1].localPosition.x - lines[x][0].localPosition.x + lines[x][lines[x].Count - 1].sizeDelta.x;

                    float offset = (totalW - lineW) / 2.0f - tlcob.x;
                    for (int i = 0; i < lines[x].Count; i++)
                        lines[x][i].anchoredPosition += new Vector2(offset, 0);
                }
            }
        }

        // The field is replaced by its own clone, so a later ResizeBox would copy the instance
        // rather than the prefab.
        corner_sign = Instantiate(corner_sign);
        corner_sign.transform.SetParent(BoxGraphic.gameObject.transform, false);
        float corner_size = 1;
        float corner_pos = 64;
        RectTransform rt = corner_sign.gameObject.GetComponent<RectTransform>();
        rt.anchoredPosition = new Vector2(-corner_pos, corner_pos);
    }

    public void setSize(Rect size)
	{
    }

    void Reset()
	{
    	foreach (DialogueChar2 g in dialogueChars)
		    Destroy(g);
    	dialogueChars.Clear();

	    lineWidth = 0;
	    totalWidth = 0;
	    totalHeight = 0;

    	Transform textParent = GetComponent<Transform>();

        // Text starts half the padding in from the manager's top-left corner.
        tlcob.x = DialogueManager.textTopLeft.x + DialogueManager.textPadding / 2.0f;
        tlcob.y = DialogueManager.textTopLeft.y;

        cursorPosition.x = tlcob.x;
	    cursorPosition.y = tlcob.y;
    }

    /// <summary>
    /// Places the letter for text[letterIndex] at the cursor, then advances the cursor and the
    /// width and height totals; it must be called for indices 0, 1, 2 and so on in order, because
    /// it reads the letter back from dialogueChars by that index.
    /// </summary>
    private RectTransform SpawnLetter(int letterIndex, bool hide = false)
	{
	    char c = text[letterIndex];

        DialogueChar2 letter;
        if (useTMPText && tmpPrefab != null && c != ' ')
            letter = Instantiate(tmpPrefab) as DialogueChar2;
        else
            letter = Instantiate(prefab) as DialogueChar2;
	    
        dialogueChars.Add(letter);
	    if (letters != null)
	        letter.transform.SetParent(letters.transform, false);
	    else
	        letter.transform.SetParent(BoxGraphic.gameObject.transform, false);

	
	    if (dialogueChars[letterIndex] != null)
	    {
	        // The style is copied before this character's own toggle below, so a marker keeps the
	        // old style and only later letters get the new one.
	        dialogueChars[letterIndex].dia_style_shake = dia_style_shake;
	        dialogueChars[letterIndex].dia_style_colour = dia_style_colour;
	        dialogueChars[letterIndex].dia_size = dia_size;
	    }

	    RectTransform rt = letter.gameObject.GetComponent<RectTransform>();
	    letter.text = c.ToString();
	
	    // Size code 1 multiplies the font size by 4, code 2 by 1 and any other code by 2, before
	    // the width is measured.
	    if (dia_size == 1) //BIG
	    { 
            ftScaling = 4;
            letter.fontSize *= ftScaling;
	    }
	    else if (dia_size == 2) //MED
	    {
            ftScaling = 1;
            letter.fontSize *= ftScaling;
            
	    }
        else if ((dia_size != 1)&&(dia_size != 2))
        {
            ftScaling = 2;
            letter.fontSize *= ftScaling;
        }
        float lw = letter.preferredWidth;

        float lineHeight = letter.lineHeight;
        // totalHeight starts at the first letter's height and grows by each finished line's height
        // at every '#'.
        if (totalHeight == 0)
            totalHeight += lineHeight;

        rt.anchoredPosition = new Vector2(cursorPosition.x, cursorPosition.y);
        rt.sizeDelta = new Vector2(lw, lineHeight);
	
	    if (c == '#')
	    {
		    cursorPosition.x = tlcob.x;
            // The next line drops by the tallest ordinary letter of the line just ended.
            cursorPosition.y -= currentLineHeight;
            totalHeight += currentLineHeight;
		    lineWidth = 0;
            currentLineHeight = 0;
	    }
	    else
	    {
	        if (c == ' ')
	        {
                // A space adds its width here and again in the shared step below, so it advances
                // the cursor by twice its width.
                cursorPosition.x += lw;
                lineWidth += lw;
	        }
	        else if (c == '@')
	        {
                // Markup characters step back by their width, cancelling the shared advance below:
                // with lw 10, a cursor at 100 goes to 90 and back to 100. '@' toggles shake, '£'
                // colour, '¢' big size and '¬' medium size, and '|' only cancels its width.
                cursorPosition.x -= lw;
                lineWidth -= lw;
	            if (dia_style_shake != 1){ dia_style_shake = 1; } else { dia_style_shake = 0; }
	        }
	        else if (c == '£')
	        {
                cursorPosition.x -= lw;
                lineWidth -= lw;
	            if (dia_style_colour != 1){ dia_style_colour = 1; } else { dia_style_colour = 0; }
            }
	        else if (c == '¢')
	        {
                cursorPosition.x -= lw;
                lineWidth -= lw;
	            if (dia_size != 1){ dia_size = 1; } else { dia_size = 0; }
            }
	        else if (c == '¬')
	        {
                cursorPosition.x -= lw;
                lineWidth -= lw;
	            if (dia_size != 2){ dia_size = 2; } else { dia_size = 0; }
            }
	        else if (c == '|')
	        {
                cursorPosition.x -= lw;
                lineWidth -= lw;
	        }
            else
            {
                // Only ordinary characters count toward the line height used at the next '#'.
                currentLineHeight = Mathf.Max(currentLineHeight, lineHeight);
            }

            cursorPosition.x += lw;
            lineWidth += lw;
            if (totalWidth < lineWidth)
                totalWidth = lineWidth;
        }
	    return rt;
	}

    /// <summary>
    /// Callers pass currentLetter as index; when a letter is skipped, this method advances
    /// currentLetter itself and recurses.
    /// </summary>
    private void ShowLetter(int index)
    {
        if (currentLetter >= text.Length)
            return;
        DialogueChar2 letter = dialogueChars[index];
        if (letter != null)
        {
            // Manage Special Char
            if (letter.isSpecialChar())
            {
                // With currentLetter 5 skipped, letter 6 is shown in the same call and the
                // caller's increment then lands on 7.
                bool skipShow = letter.doEvent();
                if (skipShow)
                {
                    currentLetter++;
                    ShowLetter(currentLetter);
                    return;
                }
            }

            // Fade In
            Color c = letter.color;
            c.a = 0.0f;
            letter.color = c;
            letter.show = 1;

            // The per-letter sound stays off while confirm or cancel is held, so skipping through
            // text stays quiet.
            if (!Controller.isButtonPressed(Controller.Keys.Confirm, false) && !Controller.isButtonPressed(Controller.Keys.Cancel, false))
            {
                letter.play_sound = 1;
            }

            // A clip starts only after voice_step runs out, so at most one clip plays per
            // voice.duration seconds, however fast letters appear.
            if (voice != null && !letter.isSpecialChar() && !mute && voice_step <= 0)
            {
                source.Stop();
                source.pitch = Random.Range(voice.pitchMin, voice.pitchMax);
                source.PlayOneShot(voice.GetVoice(), 1.0f * MainScr.voiceVolume * MainScr.masterVolume);

                voice_step = voice.duration;
            }

            renderedLetters++;
        }
        else
        {
            renderedLetters++;
            currentLetter++;
            ShowLetter(currentLetter);
        }

        // Skipping is allowed once more than one letter is revealed, unless the box is
        // unskippable.
        if (renderedLetters > 1 && !unskippable)
            canSkip = true;
    }

    void letterStep()
    {
        letter_step++;
        
        // Letters appear on steps 1, 1+letterDelay, 1+2*letterDelay and so on; a letterDelay
        // of 1 or less shows a letter every step.
        if ((letterDelay <= 1 || (letter_step - 1) % letterDelay == 0) && letter_step > 0 && currentLetter < text.Length)
        {
            ShowLetter(currentLetter);
            currentLetter++;
        }

        if (currentLetter >= text.Length) done = true;
    }

    /// <summary>
    /// Completion is read from the first letter's alpha alone; an empty list reports true.
    /// </summary>
    public bool HideLetters()
    {
        bool complete = true;
        for (int i = 0; i < dialogueChars.Count; i++)
        {
            dialogueChars[i].Hide();
            if (i == 0)
                complete = dialogueChars[0].alpha.a == 0.0f;
        }

        return complete;
    }

    void Update()
    {
        voice_step = Mathf.MoveTowards(voice_step, 0, Time.deltaTime);

        if (hideDuringPause && canvasGroup != null)
        {
            // The hidden flag limits alpha writes to pause transitions.
            if (MainScr.sys_paused == 1 && !hidden)
            {
                canvasGroup.alpha = 0.0f;
                hidden = true;
            }
            else if (MainScr.sys_paused == 0 && hidden)
            {
                canvasGroup.alpha = 1.0f;
                hidden = false;
            }
        }
    }

    void FixedUpdate()
	{
        if (text != null) letterStep();
        else return;

		if (canSkip)
        {
            if (Controller.isButtonPressed(Controller.Keys.Confirm, false) || Controller.isButtonPressed(Controller.Keys.Cancel, false))
            {
                // Confirm or cancel reveals every remaining letter within this single step.
                while (currentLetter < text.Length)
                {
                    ShowLetter(currentLetter);
                    currentLetter++;
                }
            }
        }

        if (isFading)
            speaker.Hide();
    }

    //Return the box rect
    public Rect getSize()
	{
        RectTransform rb = BoxGraphic.GetComponent<RectTransform>();

        return rb.rect;
    }

    /// <summary>
    /// One shared alpha is applied to every letter, the box and the corner sign, whose scale is
    /// pulled toward (4, 0, 1) to flatten it; the result is not clamped, e.g. 1 reaches 0 after
    /// four calls with 0.25.
    /// </summary>
    public float decreaseAlpha(float alphaDiff)
	{
		alpha -= alphaDiff;
		foreach (DialogueChar2 d in dialogueChars)
		{
           d.Show(true);
            d.alpha.a = alpha;
        }
        BoxGraphic.fadeIn = false;
        BoxGraphic.alpha.a = alpha;


        Image img = corner_sign.GetComponent<Image>();
        if (img && img.canvasRenderer)
        { 
            img.canvasRenderer.SetAlpha(alpha);
            corner_sign.transform.localScale = Vector3.Lerp(corner_sign.transform.localScale, new Vector3(4, 0, 1), 30 * Time.deltaTime);
        }
        return alpha;
    }

    public void HideBox()
	{
        BoxGraphic.Hide();
    }

    /// <summary>
    /// Returns the current box scale for the caller to poll.
    /// </summary>
    public float FadeOut()
	{
        BoxGraphic.fadeIn = false;
        return BoxGraphic.scale;
    }

    public void ShowAnswerBox()
    {
        BoxAnswer.Show();
        foreach (DialogueChar2 a in answerChars)
        {
            a.show = 1;
        }
    }

    public void HideAnswerBox()
    {
        BoxAnswer.Hide();
        foreach (DialogueChar2 a in answerChars)
        {
            a.show = -1;
        }
    }

    public void SetAnswers(string[] ans)
    {
        //120 is custom box height
        BoxAnswer.GetComponent<RectTransform>().sizeDelta = new Vector2(answerBoxWidth, 120 + answerBoxRowHeight * ans.Length);

        for (int a = 0; a < ans.Length; a++)
        {
            string answerString = ans[a];
            DialogueChar2 answerChar = Instantiate(prefab) as DialogueChar2;
            answerChar.transform.SetParent(BoxAnswer.transform, false);
            Text answerText = answerChar.gameObject.GetComponent<Text>();
            if (answerText != null)
            {
                answerText.text = answerString;
                answerText.fontSize = answerBoxFontSize;
                answerText.alignment = TextAnchor.MiddleCenter;
                
                CharacterInfo ci = new CharacterInfo();
                // Glyphs must be requested at this size before GetCharacterInfo reports their
                // advances.
                answerText.font.RequestCharactersInTexture(answerText.text, answerText.fontSize);

                // Both margins plus the summed glyph advances; the box widens to fit the longest
                // answer.
                int w = answerBoxMargin * 2;
                foreach (char aChar in answerText.text)
                {
                    answerText.font.GetCharacterInfo(aChar, out ci, answerText.fontSize, FontStyle.Normal);
                    w += ci.advance;
                }

                if (w > answerBoxWidth)
                {
                    answerBoxWidth = w;
                    BoxAnswer.GetComponent<RectTransform>().sizeDelta = new Vector2(answerBoxWidth, 120 + answerBoxRowHeight * ans.Length);
                }
            }
            else
                Debug.LogError("Could not find Text component in SetAnswers() for DialogueBox component.");

            RectTransform rt = answerChar.gameObject.GetComponent<RectTransform>();
            rt.anchorMin = new Vector2(0.0f, 0.0f);
            rt.anchorMax = new Vector2(1.0f, 1.0f);
            // Rows are centred vertically: three answers sit at y 48, 0 and -48, two at 24 and
            // -24.
            rt.anchoredPosition = new Vector2(0, a * answerBoxRowHeight * -1 + (ans.Length-1) * answerBoxRowHeight / 2);
            answerChars.Add(answerChar);
        }
    }
    
    /// <summary>
    /// The selected answer gets colour style 0 and the others 1; an out-of-range index leaves every
    /// answer at 1.
    /// </summary>
    public void SetSelect(int sel)
    {
        for (int a = 0; a < answerChars.Count; a++)
        {
            DialogueChar2 letter = answerChars[a];

            // Selected
            if (a == sel)
            {
                letter.dia_style_colour = 0;
            }

            // Not Selected
            else
            {
                letter.dia_style_colour = 1;
                
            }
        }
    }
}
