/*
 * Animates one dialogue character on whichever of a legacy UI Text or a TextMesh Pro text
 * component the object carries, and sets that component's font from MainScr in Awake. Each
 * FixedUpdate plays the voice clip once when play_sound is 1. Unless the text is one of the marker
 * characters, it then fades alpha according to the show state, jitters the position when the shake
 * style is on, and sets the colour from the colour style. Show and Hide only change the show state
 * that FixedUpdate acts on. The properties forward to the active component and return fixed
 * fallbacks when there is none.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DialogueChar2 : MonoBehaviour {

	AudioSource source;
	public AudioClip DialogueVoice;
	/// <summary>
	/// Captured in Start; shaking always offsets from this position rather than from the current
	/// one.
	/// </summary>
	Vector3 start_pos;

	public int dia_style_shake;
	public int dia_style_colour;
	/// <summary>
	/// Fade state: 0 idle, 1 fading in, 2 fully shown at once, -1 fading out. Show only acts from
	/// 0, and Hide acts from any non-negative state.
	/// </summary>
	public int show;
	public int dia_size;
	float shake_offset;

	public int rdm;
	int step;
	RectTransform r;

	Text textComp;
	TMP_Text tmpTextComp;

	public Color alpha;
	public Color shopColor;
	public Color disabledColor;
	Color defaultColor;

	/// <summary>
	/// When set to 1, FixedUpdate plays the voice once and sets this to -1 so it does not repeat; a
	/// marker character keeps it at 1 and stays silent.
	/// </summary>
	public int play_sound;



	void Awake(){
		source = GetComponent<AudioSource> ();
		// If both components are present, the legacy Text wins here, while isSpecialChar checks
		// the TMP one first.
		if(GetComponent<Text>()){
			textComp = GetComponent<Text> ();
			textComp.font = MainScr.GetCurrentLanguageFont();
			defaultColor = textComp.color;
		}else if(GetComponent<TMP_Text>()){
			tmpTextComp = GetComponent<TMP_Text> ();
			tmpTextComp.font = MainScr.GetCurrentTMPFontAsset();
			defaultColor = tmpTextComp.color;
		}
	}

	// Use this for initialization
	void Start () {
		r = GetComponent<RectTransform> ();
		start_pos = r.localPosition;
	}

	void FixedUpdate(){
		step += 1;

			if(play_sound == 1){
					if(isSpecialChar() == false){
						source.PlayOneShot (this.DialogueVoice, 1f);
						play_sound = -1;
					}
			}

		// Marker characters are never faded, shaken or recoloured.
		if(isSpecialChar()){ return; }

		if(textComp != null){
			UpdateText ();
		}else if(tmpTextComp != null){
			UpdateTMPText ();
		}

	}

	void UpdateText(){
		if (show == -1) {
			alpha = textComp.color;
			// Fading moves alpha by 0.05 per fixed step, so a full fade in or out takes about 20
			// steps. The new alpha only reaches the component through the colour writes below,
			// except colour style 2, which uses disabledColor as it is.
			alpha.a = Mathf.MoveTowards (alpha.a, 0, 0.05f);

		} else if (show == 1) {
			alpha = textComp.color;
			if (alpha.a < 1) {
				alpha.a += 0.05f;
			}
		} else if (show > 0) {
			// Show(true) leaves the state here, applying the full alpha it set.
			textComp.color = alpha;
		}
		
		if (dia_style_shake == 1) {

			float shake = 2;

			// The offset lies in [-2, 2], and the position only moves on odd steps.
			// Random.Range(0, 2) gives 0 or 1, which decides whether x follows or opposes the y
			// offset.
			shake_offset = Random.Range (-shake, shake);

			if (step % 2 == 1) {
				rdm = Random.Range (0, 2);

				if (rdm == 0) {
					r.localPosition = new Vector3 (start_pos.x + shake_offset, start_pos.y + shake_offset, 0);
				}else if (rdm == 1) {
					r.localPosition = new Vector3 (start_pos.x - shake_offset, start_pos.y + shake_offset, 0);
				}
			}

			textComp.color = new Vector4 (defaultColor.r, defaultColor.g, defaultColor.b, alpha.a);


		}

		// Style 1 is a fixed grey and style 2 is disabledColor; any other value uses the default
		// colour with the faded alpha.
		if (dia_style_colour == 1) {

			textComp.color = new Vector4 (0.4f, 0.4f, 0.4f, alpha.a);

		} else if (dia_style_colour == 2) {
			textComp.color = disabledColor;
		} else {
			textComp.color = new Vector4 (defaultColor.r, defaultColor.g, defaultColor.b, alpha.a);
		}
	}

	void UpdateTMPText(){
		if (show == -1) {
			alpha = tmpTextComp.color;
			alpha.a = Mathf.MoveTowards (alpha.a, 0, 0.05f);

		} else if (show == 1) {
			alpha = tmpTextComp.color;
			if (alpha.a < 1) {
				alpha.a += 0.05f;
			}
		} else if (show > 0) {
			tmpTextComp.color = alpha;
		}
		
		if (dia_style_shake == 1) {

			float shake = 2;

			shake_offset = Random.Range (-shake, shake);

			if (step % 2 == 1) {
				rdm = Random.Range (0, 2);

				if (rdm == 0) {
					r.localPosition = new Vector3 (start_pos.x + shake_offset, start_pos.y + shake_offset, 0);
				}else if (rdm == 1) {
					r.localPosition = new Vector3 (start_pos.x - shake_offset, start_pos.y + shake_offset, 0);
				}
			}

			tmpTextComp.color = new Vector4 (defaultColor.r, defaultColor.g, defaultColor.b, alpha.a);


		}

		if (dia_style_colour == 1) {

			tmpTextComp.color = new Vector4 (0.4f, 0.4f, 0.4f, alpha.a);

		} else if (dia_style_colour == 2) {
			tmpTextComp.color = disabledColor;
		} else {
			tmpTextComp.color = new Vector4 (defaultColor.r, defaultColor.g, defaultColor.b, alpha.a);
		}
	}

	public void Show(bool immediate = false){
		if(show == 0){
			if(immediate){
				show = 2;
				alpha.a = 1;
			}else{
				show = 1;
			}
		}
	}

	public void Hide(){
		if(show >= 0){
			show = -1;
		}
	}

	public bool isSpecialChar(){
		if (tmpTextComp) {
			if (tmpTextComp.text == "#" || tmpTextComp.text == "@" || tmpTextComp.text == "£" || tmpTextComp.text == "¢" || tmpTextComp.text == "¬" || tmpTextComp.text == "|") {
				return true;
			}
		} else if(textComp){ 
			if (textComp.text == "#" || textComp.text == "@" || textComp.text == "£" || textComp.text == "¢" || textComp.text == "¬" || textComp.text == "|") {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A '|' character sets letter_step of the DialogueBox above its parent to -30 and returns
	/// false; any other text returns true.
	/// </summary>
	public bool doEvent(){
		if ((tmpTextComp && tmpTextComp.text == "|") || (textComp && textComp.text == "|")) {
			transform.parent.GetComponentInParent<DialogueBox> ().letter_step = -30;
			return false;
		}
		return true;
	}


	public Color color{
		get{ 
			if(textComp){
				return textComp.color;
			}else if(tmpTextComp){
				return tmpTextComp.color;
			}
			return Color.white;
		}
		set{ 
			if(textComp){
				textComp.color = value;
			}else if(tmpTextComp){
				tmpTextComp.color = value;
			}
		}
	}

	public int fontSize{
		get{ 
			if(textComp){
				return textComp.fontSize;
			}else if(tmpTextComp){
				// The TMP size is truncated to an int; -1 means there is no text component.
				return (int)tmpTextComp.fontSize;
			}
			return -1;
		}
		set{ 
			if(textComp){
				textComp.fontSize = value;
			}else if(tmpTextComp){
				tmpTextComp.fontSize = value;
			}
		}
	}

	public string text{
		get{ 
			if(textComp){
				return textComp.text;
			}else if(tmpTextComp){
				return tmpTextComp.text;
			}
			return string.Empty;
		}
		set{ 
			if(textComp){
				textComp.text = value;
			}else if(tmpTextComp){
				tmpTextComp.text = value;
			}
		}
	}

	public float preferredWidth{
		get{
			if(textComp){
				return textComp.preferredWidth;
			}else if(tmpTextComp){
				// A lone space is measured as a quarter of the font size, so size 40 gives 10.
				if(tmpTextComp.text == " "){
					return tmpTextComp.fontSize * 0.25f;
				}
				return tmpTextComp.preferredWidth;
			}
			return 0f;
		}
	}

	public float preferredHeight{
		get{ 
			if(textComp){
				return textComp.preferredHeight;
			}else if(tmpTextComp){
				return tmpTextComp.preferredHeight;
			}
			return 0f;
		}
	}

	public float lineHeight{
		get{ 
			if(textComp){
				// Both branches scale the font's line height by size over point size: line height
				// 50, point size 40 and size 20 give 25. The legacy branch borrows the TMP asset
				// that MainScr maps to its font.
				TMP_FontAsset tmpFont = MainScr.GetTMPFontAsset(textComp.font);
				return tmpFont.fontInfo.LineHeight * (textComp.fontSize / tmpFont.fontInfo.PointSize);
			}else if(tmpTextComp){
				return tmpTextComp.font.fontInfo.LineHeight * (tmpTextComp.fontSize / tmpTextComp.font.fontInfo.PointSize);
			}
			return 0f;
		}
	}

	/// <summary>
	/// Only legacy Text has an alignment; with TMP the getter returns UpperLeft and the setter does
	/// nothing.
	/// </summary>
	public TextAnchor alignment{
		get{ 
			if(textComp){
				return textComp.alignment;
			}
			return TextAnchor.UpperLeft;
		}
		set{ 
			if(textComp){
				textComp.alignment = value;
			}
		}
	}


}
