/*
 * Draws the player's HP as an instant fill bar and a lagging bar behind it, plus a marker at the
 * fill's right edge. The bars scale from the static player_hp and player_maxhp values. Awake also
 * shares hitFx through a static field and subscribes the label to the "UpdateLanguage" event. The
 * label is refreshed in Start and on every language change.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PlayerHPBar : MonoBehaviour
{
	private void Awake()
	{
		// Static copy so other code can reach the hit effect without a reference to this bar.
		PlayerHPBar.PlayerHPBarhitFx = this.hitFx;
		this.SliderRect2 = this.slider2.GetComponent<RectTransform>();
		// The lag bar starts from player_hp2 over a fixed 1000, not the current maximum.
		this.SliderRect2.localScale = new Vector3(Platformer3D.player_hp2 / this.possible_maxhp, 1f, 1f);
		this.SliderRect3 = this.slider3.GetComponent<RectTransform>();
		this.SliderRect4 = this.slider4.GetComponent<RectTransform>();
		this.SliderRect4StartPos = this.SliderRect4.localPosition;
		this.eventListener = new UnityAction(this.UpdateCurrentText);
		EventManager.StartListening("UpdateLanguage", this.eventListener);
	}

	private void Start()
	{
		this.UpdateCurrentText();
	}

	private void UpdateCurrentText()
	{
		this.text.text = MainScr.GetString("ui_hp");
	}

	private void FixedUpdate()
	{
		// The lag bar trails the real value by 0.09 per second. Dropping from full to half takes
		// about 5.6 seconds.
		this.SliderRect2.localScale = new Vector3(Mathf.MoveTowards(this.SliderRect2.localScale.x, Platformer3D.player_hp / Platformer3D.player_maxhp, 0.09f * Time.deltaTime), 1f, 1f);
		this.SliderRect3.localScale = new Vector3(Platformer3D.player_hp / Platformer3D.player_maxhp, 1f, 1f);
		// The marker follows the fill's right edge. On a 200-wide bar at 50% HP it sits 100 units
		// right of its start.
		this.SliderRect4.localPosition = new Vector3(this.SliderRect4StartPos.x + this.SliderRect3.localScale.x * this.SliderRect3.rect.width, this.SliderRect4StartPos.y, 0f);
	}

	public Image slider;

	public Image slider2;

	public Image slider3;

	public Image slider4;

	public Image slider5;

	private RectTransform SliderRect2;

	private RectTransform SliderRect3;

	private RectTransform SliderRect4;

	private RectTransform SliderRect5;

	private Vector3 SliderRect4StartPos;

	private float possible_maxhp = 1000f;

	private int step;

	public ParticleSystem hitFx;

	public static ParticleSystem PlayerHPBarhitFx;

	public Text text;

	private UnityAction eventListener;
}
