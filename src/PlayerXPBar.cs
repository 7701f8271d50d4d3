/*
 * Shows a level label, refreshed on each UpdateLanguage event, and an experience bar whose fill
 * eases toward the current ratio, with a second image kept at the fill's right edge.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PlayerXPBar : MonoBehaviour
{
    public Text text;

    UnityAction eventListener;
    private int step;
	public Image slider;
	public Image slider3;
	public Image slider4;
	
	private RectTransform SliderRect3;
	private RectTransform SliderRect4;
	private RectTransform SliderRect5;
	private Vector3 SliderRect4StartPos;

	void Awake()
	{
		SliderRect3 = slider3.GetComponent<RectTransform>();
		SliderRect4 = slider4.GetComponent<RectTransform>();
		SliderRect4StartPos = SliderRect4.localPosition;
		eventListener = new UnityAction(UpdateCurrentText);
		EventManager.StartListening("UpdateLanguage", eventListener);
		
	}
    void Start()
    {
     UpdateCurrentText();
  
    }
	

    void UpdateCurrentText()
    {
	text.text = MainScr.GetString("ui_lv");
    }
	

    void FixedUpdate()
    {
	// The casts avoid integer division; after clamping, 30 out of 120 gives a fill of 0.25.
	float h = (float)Platformer3D.player_money/(float)Platformer3D.player_maxxp;
	
	h = Mathf.Clamp(h,0,1);
	SliderRect3.localScale = Vector3.Lerp(SliderRect3.localScale,new Vector3(h,1,1),6 * Time.deltaTime);
	// Shifts the marker from its start by the fill's scaled width, so a 0.25 scale on a 200-wide
	// rect moves it 50 right.
	SliderRect4.localPosition = new Vector3(SliderRect4StartPos.x+SliderRect3.localScale.x*SliderRect3.rect.width,SliderRect4StartPos.y,0);
    }
}
