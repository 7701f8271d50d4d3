/*
 * Draws the player's SP with four images, all scaled against a fixed capacity of 1000 rather than
 * the current maximum. The back bar shows player_maxsp, a lag bar trails player_sp2, and the fill
 * shows player_sp. A marker sits at the fill's right edge. With maxsp 500 and sp 250, the back bar
 * is 0.5 wide and the fill 0.25.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSPBar : MonoBehaviour
{
	private void Awake()
	{
		this.SliderRect2 = this.slider2.GetComponent<RectTransform>();
		this.SliderRect2.localScale = new Vector3(Platformer3D.player_sp2 / this.possible_maxsp, 1f, 1f);
		this.SliderRect4 = this.slider4.GetComponent<RectTransform>();
		this.SliderRect4StartPos = this.SliderRect4.localPosition;
	}

	private void FixedUpdate()
	{
		// GetComponent runs every tick here because only the lag bar and marker rects are cached.
		RectTransform component = this.slider.GetComponent<RectTransform>();
		component.localScale = new Vector3(Platformer3D.player_maxsp / this.possible_maxsp, 1f, 1f);
		// The step of 0.0015 is per physics tick, not scaled by time, so the lag speed depends on
		// the fixed timestep.
		this.SliderRect2.localScale = new Vector3(Mathf.MoveTowards(this.SliderRect2.localScale.x, Platformer3D.player_sp2 / this.possible_maxsp, 0.0015f), 1f, 1f);
		RectTransform spRect = this.slider3.GetComponent<RectTransform>();
		spRect.localScale = new Vector3(Platformer3D.player_sp / this.possible_maxsp, 1f, 1f);
		// Negative values are clamped to zero width so a bar never flips.
		if (component.localScale.x < 0f)
		{
			component.localScale = new Vector3(0f, 1f, 1f);
		}
		if (this.SliderRect2.localScale.x < 0f)
		{
			this.SliderRect2.localScale = new Vector3(0f, 1f, 1f);
		}
		if (spRect.localScale.x < 0f)
		{
			spRect.localScale = new Vector3(0f, 1f, 1f);
		}
		// Places the marker at the fill's right edge, scaled by the fill rect's width.
		this.SliderRect4.localPosition = new Vector3(this.SliderRect4StartPos.x + spRect.localScale.x * spRect.rect.width, this.SliderRect4StartPos.y, 0f);
	}

	public Image slider;

	public Image slider2;

	public Image slider3;

	public Image slider4;

	private RectTransform SliderRect2;

	private RectTransform SliderRect4;

	private Vector3 SliderRect4StartPos;

	private float possible_maxsp = 1000f;

	private int step;
}
