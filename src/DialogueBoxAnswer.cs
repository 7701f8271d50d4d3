/*
 * Builds and animates a dialogue answer box. SetText creates one prefab text row for each header,
 * answer and footer entry, stacks the rows rowHeight apart from the top, and widens the box to fit
 * the widest measured row. Show and Hide set every row's show flag; FixedUpdate eases the box
 * scale toward 1 or 0, and Update slides the optional cursor to the selected answer row. SetSelect
 * marks which answer's MenuSelectState is selected. SetDefaults does nothing until Start has run,
 * and Unload destroys everything SetText created.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueBoxAnswer : MonoBehaviour {


	Image img;
	/// <summary>
	/// Working copy of img's colour, pushed back to img on every FixedUpdate.
	/// </summary>
	public Color alpha;
	/// <summary>
	/// Animation progress from 0 to 1, eased by CubicEaseOut into the local scale.
	/// </summary>
	public float scale;
	/// <summary>
	/// While true the box grows, but only if display is set; while false it shrinks toward zero
	/// whatever display is.
	/// </summary>
	public bool fadeIn=true;

	/// <summary>
	/// SetText only ever raises this width, and SetDefaults restores 320.
	/// </summary>
	int boxWidth=320;
	int boxHeight = 40;

	int vertical_offset = 30;
	/// <summary>
	/// Counted once on each side of a row when its width is measured.
	/// </summary>
	int boxMargin = 32+DialogueManager.textPadding;

	int rowHeight = 40;
	int fontSize = 40;

	public DialogueChar2 prefab;
	Vector2 size = Vector2.zero;
	/// <summary>
	/// Rows built by SetText, kept so Show, Hide, the Update* methods and Unload can reach them;
	/// miscText holds the centred side-column texts (price labels and the shop price heading).
	/// </summary>
	List<DialogueChar2> headerText = new List<DialogueChar2>();
	List<DialogueChar2> footerText = new List<DialogueChar2>();
	List<DialogueChar2> promptText = new List<DialogueChar2>();
	List<DialogueChar2> miscText = new List<DialogueChar2>();
	/// <summary>
	/// Separator lines and coin counters cloned by SetText, destroyed by Unload.
	/// </summary>
	List<GameObject> pooledObjects = new List<GameObject>();

	public GameObject BoxTail;
	public GameObject BoxLine;
	[HideInInspector]
	public GameObject coinCounter;
	/// <summary>
	/// When unassigned, Update skips all cursor animation.
	/// </summary>
	public RectTransform selectRT; 

	AudioSource source;
	RectTransform rectTransform;
	/// <summary>
	/// True while no answer is selected; the cursor target is then 64 units left of its origin.
	/// </summary>
	bool hide = true;
	bool display = false;
	bool hiding = false;
	/// <summary>
	/// Indexed by answer; an entry stays null when that row's prefab copy has no MenuSelectState,
	/// and priceState is non-null only for answers that carry a price.
	/// </summary>
	MenuSelectState[] menuSelectStates;
	MenuSelectState[] priceState;
	/// <summary>
	/// Update starts a new cursor slide whenever select and prevSelect differ; setting prevSelect
	/// to -1 forces one.
	/// </summary>
	int select=0;
	int prevSelect=0;
	Vector2 prevPos;
	Vector2 nextPos;
	/// <summary>
	/// Cursor slide progress, advanced at 8 per second, so one slide takes 1/8 second.
	/// </summary>
	float state=0f;
	/// <summary>
	/// Cursor position captured in Start, the reference for every row target.
	/// </summary>
	Vector2 origin;
	MenuCursor menuCursor;

	bool initialized = false;

	/// <summary>
	/// Makes the box opaque but zero-scaled, so it starts invisible, and parks the cursor 64 units
	/// left of its origin because hide starts true.
	/// </summary>
	void Start(){
		source = GetComponent<AudioSource>();
		img = GetComponent<Image> ();
		alpha = img.color;
		alpha.a = 1;
		img.color = alpha;

		rectTransform =GetComponent <RectTransform>();
		rectTransform.localScale = Vector3.zero;

		if (selectRT) {
			origin = selectRT.anchoredPosition;
			prevPos = origin;
			prevPos.x+= hide?-64:0;
			nextPos = prevPos;
			menuCursor = selectRT.GetComponent<MenuCursor>();
		}

		initialized=true;
	}
	
	/// <summary>
	/// Returns before Start has run because img and rectTransform would still be null.
	/// SetSelect(-1) hides the cursor before the box is reset to zero scale and origin.
	/// </summary>
	public void SetDefaults(){
		if(!initialized)return;
		SetSelect(-1);

		scale = 0;
		fadeIn = true;
		boxWidth=320;

		select = 0;
		prevSelect=0;

		display = false;
		hiding = false;

		alpha = img.color;
		alpha.a = 1;
		img.color = alpha;

		rectTransform.localScale = Vector3.zero;
		rectTransform.localPosition = Vector3.zero;
		BoxTail.GetComponent<Image>().color = new Color(1,1,1,0);
	}

	/// <summary>
	/// Leaves all five lists empty, ready for a new SetText.
	/// </summary>
	public void Unload(){
		ClearList(headerText);
		ClearList(footerText);
		ClearList(promptText);
		ClearList(miscText);
		ClearList(pooledObjects);
	}


	/// <summary>
	/// Walks backwards so RemoveAt never shifts an entry not yet visited; null entries are only
	/// removed.
	/// </summary>
	void ClearList(List<DialogueChar2> list){
		for(int i=list.Count-1; i>=0; i--){
			if(list[i]!=null)Destroy(list[i].gameObject);
			list.RemoveAt(i);
		}
	}

	void ClearList(List<GameObject> list){
		for(int i=list.Count-1; i>=0; i--){
			if(list[i]!=null)Destroy(list[i]);
			list.RemoveAt(i);
		}
	}

	/// <summary>
	/// Scale moves by 12 per second (0.2 per sixtieth of a second), so a full grow or shrink takes
	/// 1/12 second. While fadeIn is true and display is false, scale stays where it is.
	/// </summary>
	void FixedUpdate(){
		if (fadeIn) {
			if (display) {
				scale = Mathf.MoveTowards(scale, 1, Time.deltaTime*60*0.2f);
				rectTransform.localScale = Vector3.one * (Tween.CubicEaseOut(scale, 0, 1, 1));
			}

		} else {
			scale = Mathf.MoveTowards(scale, 0, Time.deltaTime*60*0.2f);
			rectTransform.localScale = Vector3.one * (Tween.CubicEaseOut(scale, 0, 1, 1));
		}
		img.color = alpha;

	}

	void Update(){
		if (selectRT) {
			// With 2 header rows and select 1, the target y is origin.y - 1*40 - 2*40 = origin.y -
			// 120.
			if (prevSelect != select) {
					prevPos = selectRT.anchoredPosition;
					float num = select;
					nextPos = new Vector2(origin.x-(hide?64:0), origin.y-select*rowHeight-rowHeight*(headerText.Count));

					state = 0;
					prevSelect = select;
			}
			// Ease-out when a row is selected, ease-in when the cursor is sliding away to hide.
			state = Mathf.MoveTowards(state, 1, Time.deltaTime*8);
			if (!hide) {
				selectRT.anchoredPosition = Vector2.Lerp(prevPos, nextPos, Tween.CubicEaseOut(state,0,1,1));
			} else {
				selectRT.anchoredPosition = Vector2.Lerp(prevPos, nextPos, Tween.CubicEaseIn(state,0,1,1));
			}
		}
	}

	/// <summary>
	/// Null arrays count as empty. min_width can only widen the box. Rows are appended to the lists
	/// and positioned by index, so SetDefaults and Unload are what clear a previous layout.
	/// </summary>
	public void SetText(string[] header, string[] ans, string[] footer, int min_width = 0, int style=0, bool updatePosition=true){

		if (min_width > boxWidth) {
			boxWidth = min_width;
		}

		if (header == null) {
						header = new string[0];
				}
		
		if (ans == null) {
						ans = new string[0];
				}

		if (footer == null) {
						footer = new string[0];
				}

		RectTransform bgRT = GetComponent<RectTransform> ();

		for (int i=0; i<header.Length; i++) {
			bool recolour = false;

			string str = header[i];
			// A separator is cloned beside BoxLine 16 units lower than the text row; the row
			// itself is left empty so later rows keep their slots.
			if (str == "<LINE>") {
					GameObject line = GameObject.Instantiate (BoxLine, BoxLine.transform.parent, false);
					line.SetActive (true);
					line.GetComponent <RectTransform> ().anchoredPosition = new Vector2 (0, i * rowHeight * -1-16-vertical_offset);
					pooledObjects.Add (line);
					str = string.Empty;
			} else if (str == "<SHOPHEADER>") {
					recolour = true;
					str = MainScr.GetString("ui_name");
					DialogueChar2 specialText = GameObject.Instantiate(prefab, transform, false) as DialogueChar2;
					Text txt = specialText.gameObject.GetComponent <Text> ();
					txt.text = MainScr.GetString("ui_price");
					txt.fontSize = fontSize;
					txt.alignment = TextAnchor.UpperCenter;
					txt.color = specialText.shopColor;
					RectTransform RT = specialText.gameObject.GetComponent <RectTransform> ();
					RT.anchoredPosition = new Vector2 (0, i * rowHeight * -1-vertical_offset);
					miscText.Add(specialText);
			} 

			DialogueChar2 dc = GameObject.Instantiate (prefab) as DialogueChar2;
			dc.transform.SetParent (this.transform, false);
			Text txt2 = dc.gameObject.GetComponent <Text> ();
			txt2.text = str;
			txt2.fontSize = fontSize;
			txt2.alignment = TextAnchor.UpperLeft;
			if (recolour) {
				txt2.color = dc.shopColor;
			}
			
			// Glyphs are requested into the font texture first so GetCharacterInfo can report
			// advances. Width is 2*boxMargin plus all advances: with boxMargin 40 and advances
			// totalling 300, the width is 380, which raises boxWidth from 320 to 380.
			CharacterInfo ci = new CharacterInfo ();
			txt2.font.RequestCharactersInTexture (txt2.text, txt2.fontSize);
			int width = boxMargin*2;


			foreach (char c in txt2.text) {
				txt2.font.GetCharacterInfo (c, out ci, txt2.fontSize);
				width += ci.advance;
			}
			if (width > boxWidth) {
					boxWidth = width;
			}

			RectTransform RT2 = dc.gameObject.GetComponent <RectTransform> ();
			// Row i sits i*rowHeight below a 30-unit top offset, so row 2 is at y = -110.
			RT2.anchoredPosition = new Vector2 (0, i * rowHeight * -1-vertical_offset);
			headerText.Add(dc);
		}

		menuSelectStates = new MenuSelectState[ans.Length];
		priceState = new MenuSelectState[ans.Length];
		for (int i=0; i<ans.Length; i++) { 
			string str = ans[i];
			// An answer "Item<PRICE>50" splits into the label "Item" and a centred price "50";
			// with more than one marker the split has three or more parts and the raw text is
			// kept.
			if (str.Contains ("<PRICE>")) {
				string[] split = str.Split(new string[]{"<PRICE>"},System.StringSplitOptions.None);
				if (split.Length == 2) {
					str = split[0];
					DialogueChar2 specialText = GameObject.Instantiate(prefab, transform, false) as DialogueChar2;
					Text txt = specialText.gameObject.GetComponent <Text> ();
					txt.text = split[1];
					txt.fontSize = fontSize;
					txt.alignment = TextAnchor.UpperCenter;
					RectTransform RT = specialText.gameObject.GetComponent <RectTransform> ();
					// Answer i is laid out at row i + header.Length, directly under the header
					// rows.
					RT.anchoredPosition = new Vector2 (0, (i+header.Length) * rowHeight * -1-vertical_offset);
					miscText.Add(specialText);

					if (specialText.GetComponent <MenuSelectState> ()) {
						priceState[i] = specialText.GetComponent <MenuSelectState> ();
						priceState[i].useCanvasGroup = true;
					}
				}
			}

			DialogueChar2 dc = GameObject.Instantiate (prefab) as DialogueChar2;
			dc.transform.SetParent (this.transform, false);
			Text txt2 = dc.gameObject.GetComponent <Text> ();
			txt2.text = str;
			txt2.fontSize = fontSize;
			txt2.alignment = TextAnchor.UpperLeft;
			
			CharacterInfo ci = new CharacterInfo ();
			txt2.font.RequestCharactersInTexture (txt2.text, txt2.fontSize);
			int width = boxMargin*2;

		
			foreach (char c in txt2.text) {
				txt2.font.GetCharacterInfo (c, out ci, txt2.fontSize);
				width += ci.advance;
			}
			if (width > boxWidth) {
					boxWidth = width;
			}

			RectTransform RT2 = dc.gameObject.GetComponent <RectTransform> ();
			RT2.anchoredPosition = new Vector2 (0, (i+header.Length) * rowHeight * -1-vertical_offset);
			promptText.Add(dc);

			if (dc.GetComponent <MenuSelectState> ()) {
				menuSelectStates[i] = dc.GetComponent <MenuSelectState> ();
				menuSelectStates[i].useCanvasGroup = true;
			}


		}

		// Footer rows follow after all header and answer rows.
		for (int i=0; i<footer.Length; i++) { 
			string str = footer[i];
			if (str == "<LINE>") {
				GameObject line= GameObject.Instantiate(BoxLine, BoxLine.transform.parent, false);
				line.SetActive(true);
				line.GetComponent <RectTransform> ().anchoredPosition = new Vector2 (0, (i+header.Length+ans.Length) * rowHeight * -1-16-vertical_offset);
				pooledObjects.Add(line);
				str = string.Empty;
					
			} else if (str == "<COINS>"){
				if (coinCounter != null) {
					GameObject coinc = GameObject.Instantiate(coinCounter, coinCounter.transform.parent, false);
					coinc.SetActive(true);
					coinc.GetComponent <RectTransform> ().anchoredPosition = new Vector2 (0, (i+header.Length+ans.Length) * rowHeight * -1-16-vertical_offset);

					TMPro.TMP_Text txt = coinc.GetComponentInChildren <TMPro.TMP_Text>();
					txt.GetComponent<ManagedFont>().UpdateCurrentFont();
					txt.text = MainScr.GetString("ui_silver_coins") + ": "+GameData.current.MomoEvent[81].ToString();
					RectTransform backRT = coinc.transform.GetChild(1).GetComponent <RectTransform>();
					backRT.sizeDelta = new Vector2(txt.preferredWidth, 24);
					pooledObjects.Add(coinc);

				}

				str = string.Empty;
			}

			DialogueChar2 dc = GameObject.Instantiate (prefab) as DialogueChar2;
			dc.transform.SetParent (this.transform, false);
			Text txt2 = dc.gameObject.GetComponent <Text> ();
			txt2.text = str;
			txt2.fontSize = fontSize;
			txt2.alignment = TextAnchor.UpperLeft;
			
			CharacterInfo ci = new CharacterInfo ();
			txt2.font.RequestCharactersInTexture (txt2.text, txt2.fontSize);
			int width = boxMargin*2;


			foreach (char c in txt2.text) {
				txt2.font.GetCharacterInfo (c, out ci, txt2.fontSize);
				width += ci.advance;
			}
			if (width > boxWidth) {
					boxWidth = width;
			}

			RectTransform RT2 = dc.gameObject.GetComponent <RectTransform> ();
			RT2.anchoredPosition = new Vector2 (0, (i+header.Length+ans.Length) * rowHeight * -1-vertical_offset);
			footerText.Add(dc);
		}

		// Runs after every row is measured: side-column texts move to x = (boxWidth-96)/2 - 96,
		// which is 16 for a 320-wide box.
		for (int i = 0; i < miscText.Count; i++) {
				RectTransform RT = miscText[i].GetComponent <RectTransform> ();
				RT.anchoredPosition = new Vector2 ((boxWidth - 96) * 0.5f - 96, RT.anchoredPosition.y);
		}

		// The local position is saved and restored around the resize.
		Vector2 overflow = bgRT.localPosition;

		// Height is 60 plus 40 per row; 1 header, 3 answers and 1 footer give 260.
		bgRT.sizeDelta = new Vector2 (boxWidth, 60+rowHeight*(header.Length+ans.Length+footer.Length));

		bgRT.localPosition = overflow;
	}

	/// <summary>
	/// Indices outside the answer rows are ignored; menuSelectStates and priceState must already
	/// exist from SetText.
	/// </summary>
	public void PromptSetHighlight(int index, bool b=true){
		if (index >= 0 && index < promptText.Count) {
			if (index < menuSelectStates.Length) {
				// Override is 0 when highlighting and 1 when not; both row texts switch to style
				// colour 2.
				menuSelectStates[index].canvasGroupOverride = b?0:1;
				promptText[index].dia_style_colour = 2;
				// Answers without a price column have no price text to recolour.
				if (priceState[index] != null) {
					priceState[index].GetComponent<DialogueChar2>().dia_style_colour = 2;
				}
			}
			if (index < priceState.Length && priceState[index] != null) {
				priceState[index].canvasGroupOverride = b?0:1;
			}
		}
	}

	/// <summary>
	/// Builds answer rows only, with no header, footer or minimum width.
	/// </summary>
	public void SetAnswers(string[] ans) {
		SetText (null, ans, null);
	}

	/// <summary>
	/// Out-of-range indices are ignored, and the box is not re-measured for the new text.
	/// </summary>
	public void UpdateFooterText(int i, string s){
		if (i >= 0 && i < footerText.Count) {
			Text t = footerText[i].gameObject.GetComponent <Text>();
			t.text = s;
		}
	}

	public void UpdatePromptText(int i, string s){
		if (i >= 0 && i < promptText.Count) {
			Text t = promptText[i].gameObject.GetComponent <Text>();
			t.text = s;
		}
	}

	public void UpdateHeaderText(int i, string s){
		if (i >= 0 && i < headerText.Count) {
			Text t = headerText[i].gameObject.GetComponent <Text>();
			t.text = s;
		}
	}

	/// <summary>
	/// Entries beyond the existing header rows are ignored; "&lt;LINE&gt;" only blanks the text and
	/// adds no separator.
	/// </summary>
	public void UpdateHeaderText(string[] text) {
		for (int i=0; i<text.Length; i++) { 
			if (i < headerText.Count) {
				if (text[i] == "<LINE>") {
					headerText[i].gameObject.GetComponent <Text>().text = string.Empty;
				} else {
					headerText[i].gameObject.GetComponent <Text>().text = text[i];
				}
			}
		}
	}

	/// <summary>
	/// A non-negative index shows the cursor; the first selection after hiding resets MenuCursor
	/// and forces a slide. A negative index hides it, keeping the last select. Needs SetText to
	/// have run first.
	/// </summary>
	public void SetSelect(int sel){
		if (sel >= 0) {
			if (hide) {
				hide = false;
				prevSelect = -1;
				if (menuCursor) {
					menuCursor.Reset();
				}
			}
			select = sel;
		} else {
			hide = true;
			prevSelect = -1;
		}

		for (int i=0; i<menuSelectStates.Length; i++) { 
			if (menuSelectStates[i] != null) {
				menuSelectStates[i].selected = !hide && sel == i ;
			}

			if (priceState[i] != null) {
				priceState[i].selected = !hide && sel == i ;
			}
		}
	}

	/// <summary>
	/// The box grows only while fadeIn is still true; after Hide, fadeIn stays false until
	/// SetDefaults.
	/// </summary>
	public void Show() {
		display = true;
		for (int i = 0; i < promptText.Count; i++) {
			promptText[i].show = 1;
		}

		for (int i = 0; i < headerText.Count; i++) {
			headerText[i].show = 1;
		}

		for (int i = 0; i < footerText.Count; i++) {
			footerText[i].show = 1;
		}

		for (int i = 0; i < miscText.Count; i++) { 
			miscText[i].show = 1;
		}
	}

	/// <summary>
	/// Clearing fadeIn makes FixedUpdate shrink the box to zero.
	/// </summary>
	public void Hide() {
		for (int i = 0; i < promptText.Count; i++) {
			promptText[i].show = -1;
		}

		for (int i = 0; i < headerText.Count; i++) {
			headerText[i].show = -1;
		}

		for (int i = 0; i < footerText.Count; i++) {
			footerText[i].show = -1;
		}

		for (int i = 0; i < miscText.Count; i++) { 
			miscText[i].show = -1;
		}

		display = false;
		hiding = true;
		fadeIn=false;
	}

	public void ShowCoinCounter() {
	}

	public void PlayOneShot(AudioClip clip) {
		MainScr.audioHandler.PlayOneShot(source, clip, AudioHandler.AudioType.SFX, false, true);
	}

	/// <summary>
	/// Plays the clip at that index in generalSFX through this box's AudioSource.
	/// </summary>
	public void PlaySFX(int sfx) {
		AudioClip clip = MainScr.MainObj.GetComponent<MainScr>().generalSFX[sfx];
		MainScr.audioHandler.PlayOneShot(source, clip, AudioHandler.AudioType.SFX, false, true);
	}


}
