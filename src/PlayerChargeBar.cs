/*
 * Shows the cooldown after a charged attack by scaling one bar from the player's charge_step.
 * While charge_step is zero the bar sits at full width. While it is negative the bar eases toward
 * |1 - charge_step / chargeCooldownValue| at 6 scale units per second. For example, a ratio of
 * 0.25 gives a target width of 0.75. A positive charge_step leaves the bar as it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerChargeBar : MonoBehaviour
{
	private void Start()
	{
		this.p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
		this.SliderRect3 = this.slider3.GetComponent<RectTransform>();
		this.SliderRect4 = this.slider4.GetComponent<RectTransform>();
		this.SliderRect4StartPos = this.SliderRect4.localPosition;
	}

	private void FixedUpdate()
	{
		this.chargeStepDebug = this.p3d.charge_step;
		if (this.p3d.charge_step == 0f)
		{
			this.SliderRect3.localScale = Vector3.one;
			return;
		}
		if (this.p3d.charge_step < 0f)
		{
			this.SliderRect3.localScale = Vector3.MoveTowards(this.SliderRect3.localScale, new Vector3(Mathf.Abs(1f - this.p3d.charge_step / this.p3d.chargeCooldownValue), 1f, 1f), 6f * Time.deltaTime);
		}
	}

	public Image slider3;

	public Image slider4;

	private RectTransform SliderRect3;

	private RectTransform SliderRect4;

	private Vector3 SliderRect4StartPos;

	private Platformer3D p3d;

	public float chargeStepDebug;

	private int step;
}
