/*
 * Fades a label and the background of its nearest Image, found from the label upward, together:
 * toward 1 while shown with non-empty text and toward 0 otherwise, at 4 per second, so a full fade
 * takes 1/4 second. Init runs only once, so it can be called before Awake. SetText turns null into
 * empty text, which fades the label out.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueBoxSpeaker : MonoBehaviour {

	Text textComp;
	Image bgComp;
	CanvasRenderer cr;

	bool visible = false;
	float alpha = 0;

	public bool init;

	void Awake(){
		Init();
	}

	public void Init(){
		if (init) {
			return;
		}
		textComp = GetComponent<Text>();
		bgComp = GetComponentInParent<Image>();
		cr = GetComponent <CanvasRenderer>();
		SetAlpha(alpha);
		init = true;
	}

	void FixedUpdate(){
		if (visible && textComp.text != string.Empty) {
			alpha = Mathf.MoveTowards(alpha, 1, Time.fixedDeltaTime*4);
		} else {
			alpha = Mathf.MoveTowards(alpha, 0, Time.fixedDeltaTime*4);
		}

		SetAlpha(alpha);
	}

	public void Show(){
		visible = true;
	}

	public void Hide(){
		visible = false;
	}

	void SetAlpha(float a){
		cr.SetAlpha(a);
		bgComp.color = new Color(bgComp.color.r, bgComp.color.g, bgComp.color.b, a);
	}

	public void SetText(string t){
		if (t == null) {
			textComp.text = string.Empty;
		} else {
			textComp.text = t;
		}
	}
}
