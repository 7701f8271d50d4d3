/*
 * Scales a UI image with cubic ease-out at 12 per second, growing while fadeIn is set and
 * shrinking otherwise, and holds its alpha at 0 or 1 according to hide. MakeSpecial turns it into
 * a hidden, horizontally stretched strip at full size that no longer scales.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueBoxGraphic : MonoBehaviour {

	Image img;
	public Color alpha;
	public float scale;
	public bool hide;

	RectTransform rectTransform;

	public bool fadeIn = true;
	public bool updateScale=true;

	void Awake(){
		img = GetComponent<Image> ();
		rectTransform =GetComponent <RectTransform>();
		rectTransform.localScale = Vector3.zero;

		UpdateAlpha();
	}

	void FixedUpdate(){
		if (updateScale) {
				if (fadeIn) {
						scale = Mathf.MoveTowards (scale, 1, Time.deltaTime * 60 * 0.2f);
						rectTransform.localScale = Vector3.one * (Tween.CubicEaseOut (scale, 0, 1, 1));

				} else {
						scale = Mathf.MoveTowards (scale, 0, Time.deltaTime * 60 * 0.2f);
						rectTransform.localScale = Vector3.one * (Tween.CubicEaseOut (scale, 0, 1, 1));

				}
		}
		UpdateAlpha();
	}

	/// <summary>
	/// Only alpha is replaced; the image's RGB is kept.
	/// </summary>
	void UpdateAlpha() {
		alpha = img.color;
		alpha.a = hide?0:1;
		img.color = alpha;
	}

	public void Hide(){
		hide = true;
		UpdateAlpha();
	}

	public void MakeSpecial(){
		rectTransform.anchorMin = new Vector2(0,0.5f);
		rectTransform.anchorMax = new Vector2(1,0.5f);
		rectTransform.localScale = Vector3.one;
		updateScale = false;
		hide = true;
		UpdateAlpha();
	}

}
