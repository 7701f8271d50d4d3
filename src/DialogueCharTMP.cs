/*
 * TextMesh Pro-only version of the dialogue character animation. The same voice, fade and shake
 * steps run in FixedUpdate, but colour style 1 gives grey and any other value gives the default
 * colour. The font is set in Awake. The component, start position and default colour are cached in
 * Start, which also applies a non-negative materialPreset.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueCharTMP : MonoBehaviour {

	AudioSource source;
	public AudioClip DialogueVoice;
	Vector3 startPos;

	public int dia_style_shake;
	public int dia_style_colour;
	public int dia_size;
	int show;
	float shake_offset;

	public int rdm;
	int step;
	RectTransform r;

	TMPro.TMP_Text t;
	/// <summary>
	/// Negative values keep the component's existing material.
	/// </summary>
	public int materialPreset;

	public Color alpha;
	public Color shopColor;
	public Color disabledColor;
	Color defaultColor;

	public int play_sound;



	void Awake(){
		source = GetComponent<AudioSource> ();
		// Fetched directly because t is only cached in Start.
		GetComponent<TMPro.TMP_Text> ().font = MainScr.GetCurrentTMPFontAsset();

	}

	// Use this for initialization
	void Start () {
		r = GetComponent<RectTransform> ();
		startPos = r.localPosition;

		t = GetComponent<TMPro.TMP_Text> ();

		// Read after Awake has swapped the font, so the default colour is the one shown with the
		// current font asset.
		defaultColor = t.color;
		if(materialPreset >= 0){
			SetMaterialPreset(materialPreset);
		}
	}

	void FixedUpdate(){
		step += 1;

			if(play_sound == 1){
				if(isSpecialChar() == false){
					source.PlayOneShot (this.DialogueVoice, 1f);
					play_sound = -1;
				}
			}

		if (isSpecialChar()) {
			return;
		}

		if (show == -1) {
			alpha = t.color;
			alpha.a = Mathf.MoveTowards (alpha.a, 0, 0.05f);

		} else if (show == 1) {
			alpha = t.color;
			if (alpha.a < 1) {
				alpha.a += 0.05f;
			}
		} else if (show > 0) {
			t.color = alpha;
		}
		
		if (dia_style_shake == 1) {

			float shake = 2;

			shake_offset = Random.Range (-shake, shake);

			if (step % 2 == 1) {
				rdm = Random.Range (0, 2);

				if (rdm == 0) {
					r.localPosition = new Vector3 (startPos.x + shake_offset, startPos.y + shake_offset, 0);
				}else if (rdm == 1) {
					r.localPosition = new Vector3 (startPos.x - shake_offset, startPos.y + shake_offset, 0);
				}
			}

			t.color = new Vector4 (defaultColor.r, defaultColor.g, defaultColor.b, alpha.a);


		}

		if (dia_style_colour == 1) {

			t.color = new Vector4 (0.4f, 0.4f, 0.4f, alpha.a);

		} else {
			t.color = new Vector4 (defaultColor.r, defaultColor.g, defaultColor.b, alpha.a);
		}

	}

	/// <summary>
	/// Needs t, so it only works after Start. It stores the preset and swaps in MainScr's shared
	/// material for the current language and that preset; negative values are ignored.
	/// </summary>
	public void SetMaterialPreset(int preset){
		if(preset >= 0){
			materialPreset = preset;
			t.fontSharedMaterial = MainScr.GetTMPMaterial(MainScr.language, materialPreset);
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
		// Until Start caches t, nothing counts as a marker.
		if(t == null){ return false; }
		if (t.text == "#" || t.text == "@" || t.text == "£" || t.text == "¢" || t.text == "¬" || t.text == "|") {
			return true;
		}
		return false;
	}

	public bool doEvent(){
		if (t.text == "|") {
			transform.parent.GetComponentInParent<DialogueBox> ().letter_step = -30;
			return false;
		}
		return true;
	}
}
