/*
 * Animates one dialogue character. Its alpha rises by 0.05 each fixed step, reaching 1 from 0
 * after 20 steps. With dia_style 1 it jitters up to 2 units around its start position on every
 * other step; with style 2 it turns grey. It destroys itself when its text is exactly one of six
 * listed characters.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueChar : MonoBehaviour {
	
	Vector3 start_pos;
	public int dia_style;
	public int dia_size;
	float shake_offset;
	public int rdm;
	int step=0;
	RectTransform r;
	Text t;

	void Start () {
		r = GetComponent <RectTransform>();
		start_pos = r.anchoredPosition;
		t = GetComponent <Text>();
	}

	void FixedUpdate () {
		step++;
		if (t.text == "#" || t.text == "@" || t.text=="£" || t.text=="¢" || t.text=="¬" || t.text=="|") {
			Destroy(this.gameObject);
		}

		Color c = t.color;
		if (c.a < 1) {
			c.a+=0.05f;
		}
		t.color = c;

		if (dia_style == 1) {
			float w = 2f;
			shake_offset = Random.Range (-w, w);
			if (step % 2 == 1) {
				rdm = Random.Range (0, 2);
				if (rdm == 0) {
					r.anchoredPosition = new Vector3 (start_pos.x + shake_offset, start_pos.y + shake_offset, 0);
				} else {
					r.anchoredPosition = new Vector3 (start_pos.x - shake_offset, start_pos.y + shake_offset, 0);
				}
			}
		} else if (dia_style == 2) {
			t.color = new Vector4 (0.45f, 0.45f, 0.45f, 1);
		}	
		
	}
}
