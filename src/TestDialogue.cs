/*
 * Lays out a dialogue string as one UI Text object per character, then reveals those characters
 * one at a time on the fixed physics tick. Start fetches the string, Reset clears earlier letters
 * and puts the cursor at the top-left origin, and ResizeBox spawns every letter hidden while
 * SpawnLetter moves a shared cursor and grows totalWidth and totalHeight, which then set the box
 * size. FixedUpdate then enables letters in index order every letterDelay ticks, playing a pitched
 * voice clip when voice_style is 1. Some characters in the string act as markers that start a line
 * or toggle style or size for later letters.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TestDialogue : MonoBehaviour
{
    private AudioSource source;
    public DialogueChar prefab;
    /// <summary>
    /// Counts fixed ticks for the reveal pacing; a '|' in the string sets it back to zero.
    /// </summary>
    private int letter_step;
    /// <summary>
    /// Index of the next letter FixedUpdate will reveal.
    /// </summary>
    private int currentLetter;
    public int letterDelay;
    /// <summary>
    /// Top-left origin set in Reset; each line starts at its x.
    /// </summary>
    private Vector2 tlcob;
    public int voice_style;
    public int dia_style;
    public int dia_size;
    public AudioClip DialogueVoice;
    public string spkr = "Momo";
    private string str = "Testing\nggggggggggggggggggggggggg";
    private int ftScaling = 1;
    private float lineWidth;
    private float totalWidth;
    private float totalHeight;
    private float lineHeight;
    private float padding;
    private Vector2 cursorPosition = new Vector2(0, 0);
    List <DialogueChar> dialogueChars = new List<DialogueChar>();

    private void Awake()
    {
        source = GetComponent<AudioSource>();
    }
    void Start()
    {
        str = MainScr.GetString("greet");
        // Reset must run before spawning so the list is empty and its indices line up with the
        // string's indices.
        Reset();
        ResizeBox();
    }


    private void ResizeBox()
    {

        for (int i = 0; i < str.Length; i++)
        {
            SpawnLetter(i, hide: true);
        }

        RectTransform sscorect = GetComponent<RectTransform>();
        float scale = 1;
        // The box is as wide as the widest line and as tall as the summed line heights.
        sscorect.sizeDelta = new Vector2(totalWidth * scale, totalHeight * scale);
        Image comickle = GetComponent<Image>();
        
    }

    private void Reset()
    {
        foreach(DialogueChar letter in dialogueChars)
        {
            Destroy(letter);
        }

        dialogueChars.Clear();
        lineWidth = 0;
        totalWidth = 0;
        totalHeight = 0;
        GetComponent<CanvasRenderer>().Clear();




        RectTransform sscorect = GetComponent<RectTransform>();
        tlcob.x = (15);
        tlcob.y = (-15);

        cursorPosition.x = tlcob.x;
        cursorPosition.y = tlcob.y;
    }

    private void SpawnLetter(int letterIndex, bool hide = false)
    {
        char letter = str[letterIndex];
        
        RectTransform sscorect = GetComponent<RectTransform>();
        // Each letter is a new instance, so the size multiplication below scales the prefab's
        // values only once per letter.
        DialogueChar DialogueCharPrefab = Instantiate(prefab) as DialogueChar;
        dialogueChars.Add(DialogueCharPrefab);
        DialogueCharPrefab.transform.SetParent(transform);



        // Because Reset emptied the list, letterIndex points at the instance just added; it takes
        // the style and size in effect now, so markers earlier in the string affect it.
        if (dialogueChars[letterIndex] != null)
        {
            dialogueChars[letterIndex].dia_style = dia_style;
            dialogueChars[letterIndex].dia_size = dia_size;
        }

        Text output = DialogueCharPrefab.gameObject.GetComponent<Text>();
        RectTransform rect =  DialogueCharPrefab.gameObject.GetComponent<RectTransform>();
        
        
        output.text = letter.ToString();

        // dia_size 1 gives a scale of 4, dia_size 2 gives 1, and any other value gives 2.
        if (dia_size == 1)
        {
            ftScaling = 4;
            output.resizeTextMaxSize *= ftScaling;
            output.resizeTextMinSize *= ftScaling;
        }
        else if (dia_size == 2)
        {
            ftScaling = 1;
            output.resizeTextMaxSize *= ftScaling;
            output.resizeTextMinSize *= ftScaling;
        }
         else if ((dia_size != 1) && (dia_size != 2))
        {
            ftScaling = 2;
            output.resizeTextMaxSize *= ftScaling;
            output.resizeTextMinSize *= ftScaling;
            
        }
        // Example: at dia_size 2 (scale 1), a preferred width of 9 gives an advance of 10; at
        // dia_size 1 the same letter advances 40.
        float xsize = (output.preferredWidth + 1) * ftScaling;
        float ysize = output.fontSize * ftScaling;

        // The first letter supplies the height of the first line.
        if (totalHeight == 0) { 
            totalHeight += ysize;
        }
        rect.anchoredPosition = new Vector3(cursorPosition.x, cursorPosition.y, 0);

        // '#' starts a new line: x returns to the left origin, y drops one row and the box grows
        // by that row.
        if (letter == '#')
        {
            cursorPosition.x = tlcob.x;
            cursorPosition.y -= (ysize);
            totalHeight += ysize;
        }
        else {
            // A space moves the cursor here and again at the shared advance below, so it takes two
            // widths.
            if (letter == ' ') 
            {
                cursorPosition.x += xsize;
                lineWidth += xsize;
            } else if (letter == '@') {
            cursorPosition.x -= xsize;
            lineWidth -= xsize;
                
             if (dia_style != 1) {
                 dia_style = 1;
             }
             else {
                 dia_style = 0;
             }
            } else if (letter == '£') {
            cursorPosition.x -= xsize;
            lineWidth -= xsize;
                
             if (dia_style != 2) {
                 dia_style = 2;
             }
             else {
                 dia_style = 0;
             }
            } else if (letter == '¢') {
            cursorPosition.x -= xsize;
            lineWidth -= xsize;
                
             if (dia_size != 1) {
                 dia_size = 1;
             }
             else {
                 dia_size = 0;
             }
            } else if (letter == '¬') {
            cursorPosition.x -= xsize;
            lineWidth -= xsize;
                
             if (dia_size != 2) {
                 dia_size = 2;
             }
             else {
                 dia_size = 0;
             }
            }
            else 
            if (letter == '|') 
            {
            cursorPosition.x -= xsize;
            lineWidth -= xsize;
                letter_step = 0;
            }

            
            cursorPosition.x += xsize;
            lineWidth += xsize;
            // totalWidth keeps the largest lineWidth seen so far.
            if (totalWidth < lineWidth)
                totalWidth = lineWidth;


        }
        // Letters are spawned hidden; ShowLetter enables them later.
        output.enabled = false;
        }

        void ShowLetter(int index)
    {
        if (dialogueChars[index] != null)
        {
            dialogueChars[index].GetComponent<Text>().enabled = true;
            Color newColor = dialogueChars[index].GetComponent<Text>().color;
            // The letter is enabled with its colour alpha set to 0.
            newColor.a = 0;
            dialogueChars[index].GetComponent<Text>().color = newColor;

            if (voice_style == 1)
            {
                // Each letter plays the voice clip at a random pitch between 0.8 and 1.0.
                source.pitch = Random.Range (0.8f, 1.0f);
                source.PlayOneShot(this.DialogueVoice, 1f);
            }
        }
    }



    private void FixedUpdate()
    {
        // The currentLetter check below stops reveals once every letter has been shown.
        letter_step++;
        // With letterDelay 3, letters show on ticks 1, 4, 7 and so on; 1 or less shows one every tick.
        if ((letterDelay <= 1 || (letter_step - 1) % letterDelay == 0) && (currentLetter < str.Length))
        {
            ShowLetter(currentLetter);
            currentLetter++;
        }
    }



}
