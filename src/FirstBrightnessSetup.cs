/*
 * Runs a brightness prompt before the intro map. StartBrightnessSetup skips straight to the intro
 * when event flag 294 is 1; otherwise it fades in a label and slider. While the prompt is active,
 * each fixed step freezes the player, hides the HUD and reads Left, Right and Confirm. Confirm
 * saves the value and calls StartIntroCutscene, which hides the prompt and loads the map through
 * DebugMapSelector. Start must run first, as it caches the child text and images that both entry
 * points use.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Fungus;

public class FirstBrightnessSetup : MonoBehaviour
{
	int brightnessValue=50; //50 = neutral, 0 = dark, 100 = bright
	GameObject IntroCutscene;
	
	GameBrightness gb;
	
	bool active = false;
	
	TMP_Text my_text;
	Image my_slider;
	Image sliderBG;
	Vector3 sliderInitPos;
	RectTransform sliderRect;
	
	Color alpha;
	Color alpha2;
	Color alpha3;
	Platformer3D p3d;
	float step;
	AudioSource source;
	
	public AudioClip[] sfx;
	
	// Start is called before the first frame update
	void Start()
    {
		p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
		source = GetComponent<AudioSource>();
		gb = MainScr.MainCameraObj.GetComponent<GameBrightness>();
        my_text = transform.GetChild(0).GetComponent<TMP_Text>();
		
		sliderBG = transform.GetChild(1).GetComponent<Image>();
		my_slider = sliderBG.transform.GetChild(0).GetComponent<Image>();
		
		sliderRect = my_slider.transform.gameObject.GetComponent<RectTransform>();
		// Only the y and z of this starting position are reused; the slider's x is computed from
		// the value.
		sliderInitPos = sliderRect.localPosition;
		
		alpha = my_text.color;
		alpha2 = my_slider.color;
		alpha3 = sliderBG.color;
		
		alpha.a = 0f;
		alpha2.a = 0f;
		alpha3.a = 0f;
		
		my_text.color = alpha;
		my_slider.color = alpha2;
		sliderBG.color = alpha3;
    }
	
	public string getString(string str)
	{ 
		return MainScr.GetString(str);
	}
	
	public void StartBrightnessSetup()
	{
		if (GameData.current.MomoEvent[294] == 1)
			StartIntroCutscene();
		else
		{
			brightnessValue = 50;
			gb.mat.SetFloat("_Brightness", 1.1f);
			// step starts at -60 and rises 60 per second, so input is ignored for the first second
			// while the prompt fades in. The value 1.1 equals what the formula below gives for 50.
			step = -60;
			alpha.a = 0;
			alpha2.a = 0;
			alpha3.a = 0;
			my_text.color = alpha;
			my_slider.color = alpha2;
			sliderBG.color = alpha3;
			
			active = true;
		}
	}
	
	public void StartIntroCutscene()
	{
		alpha.a = 0;
		alpha2.a = 0;
		alpha3.a = 0;
		my_text.color = alpha;
		my_slider.color = alpha2;
		sliderBG.color = alpha3;
		
		active = false;

		// The intro map name, spawn point and facing are written to DebugMapSelector's static
		// fields before LoadMap is called.
		DebugMapSelector.debugOption = false;
		DebugMapSelector.sc_load_name = "ChurchA";
		DebugMapSelector.spawn_pos = new Vector3(1f, 4f, -100f);
		DebugMapSelector.spawn_forward = new Vector3(-1f, 0f, 0f);
		
		MainScr.LoadingScreenObj.GetComponent<LoadingScreen>().loading = true;
		MainScr.MapSelectorObj.GetComponent<DebugMapSelector>().LoadMap();
		
		MainScr.sys_cutscene = 1;
	}
	
	
	
	// Update is called once per frame
	void FixedUpdate()
    {
        if (active == true)
		{
			p3d.LockedPosition = true;
			p3d.frozen = true;
			MainScr.sys_cutscene = 1;
			MainScr.GameHUDObj.transform.gameObject.SetActive(false);
			my_text.text = getString("menu_brightness2");
			
			step += 60*Time.deltaTime;
			
			MainScr.sys_cutscene = 1;
			
			// Each alpha rises by 3.06 per second, so the prompt is fully visible after about a
			// third of a second.
			if (alpha.a < 1)
				alpha.a += 0.051f * Time.deltaTime * 60;
			
			if (alpha2.a < 1)
				alpha2.a += 0.051f * Time.deltaTime * 60;
			
			if (alpha3.a < 1)
				alpha3.a += 0.051f * Time.deltaTime * 60;
			
			my_text.color = alpha;
			my_slider.color = alpha2;
			sliderBG.color = alpha3;
			
			if (step > 0)
			{
				float b = gb.mat.GetFloat("_Brightness");
				
				if (Controller.isButtonPressed(Controller.Keys.Left))
				{
					MainScr.audioHandler.PlayOneShot(source, sfx[0],AudioHandler.AudioType.SFX,false,true);
					// Each press moves the value by 5 within 0 to 100. Slider x is (value-50)*4,
					// from -200 to 200, and brightness is 0.7 + value*0.008, from 0.7 to 1.5. For
					// example, 55 gives x 20 and brightness 1.14.
					brightnessValue = Mathf.Clamp(brightnessValue-5, 0, 100);
					sliderRect.localPosition = new Vector3((brightnessValue-50) * 0.2f * 20, sliderInitPos.y, sliderInitPos.z);
					gb.mat.SetFloat("_Brightness", 0.7f + (brightnessValue * 0.2f* 0.04f));
				}
				if (Controller.isButtonPressed(Controller.Keys.Right))
				{
					MainScr.audioHandler.PlayOneShot(source, sfx[0],AudioHandler.AudioType.SFX,false,true);
					brightnessValue = Mathf.Clamp(brightnessValue+5, 0, 100);
					sliderRect.localPosition = new Vector3((brightnessValue-50) * 0.2f * 20, sliderInitPos.y, sliderInitPos.z);
					gb.mat.SetFloat("_Brightness",  0.7f + (brightnessValue * 0.2f* 0.04f));
				}
				
				if (Controller.isButtonPressed(Controller.Keys.Confirm))
				{
					MainScr.audioHandler.PlayOneShot(source, sfx[1],AudioHandler.AudioType.SFX,false,true);
					// MainScr gets the value as a fraction, so 55 becomes 0.55, while the saved
					// settings keep the whole number.
					MainScr.brightness = brightnessValue/100f;
					GameSettingsData set = SaveLoad.gameSettingsData;
					set.brightness = brightnessValue;
						
					SaveLoad.SaveSettings();
					
					MainScr.CamMotherObj.GetComponent<CameraScript2D>().lockToQuadrants = false;
					
					StartIntroCutscene();
				}
			}
		}
    }
}
