/*
 * Drives a pulsing light sprite on each unpaused physics step. The sprite either pins its depth or
 * eases back to its rest position, dims or hides itself by area, can fade out, and scales with a
 * sine pulse. LerpIntoPosition sets the offset that the easing then removes over a timed count.
 */
using UnityEngine;

public class CharacterSpriteLightController : MonoBehaviour {
	private float step;
	public int HideAreaNumber;
	public int HideAreaNumber2 = -1;
	public bool ignoreGlobalPause = false;
	public bool forceDepth = false;
	
	public float LightRadiusMaxSize = 1f;
	public float LightRadius = 1f;
	public bool LastForever = true;
	public float AlphaDecrease = 0.1f;
	public bool DestroyWhenAlphaIsZero = true;
	private SpriteRenderer sprite;

	private Color sprColor;
	private Color alpha;
	private Vector3 defaultPosition = Vector3.zero;
	private Vector3 lerpPos = Vector3.zero;
	public bool useLerping = false;
	private float lerpTimer = 0;
	private float lerpTimerMax = 0;
	// Use this for initialization
	void Awake () {
		defaultPosition = transform.localPosition;
	}
	void Start () {
		sprite = GetComponent<SpriteRenderer>();

		sprColor = sprite.color;
		alpha = sprite.color;
	}


	// Update is called once per frame
	void FixedUpdate () {
		if(ignoreGlobalPause){
			MomoUpdate();
		}else{
			if(!MainScr.isGlobalPaused()){
				MomoUpdate();
			}
		}
		
	}
	void MomoUpdate(){
		if(forceDepth){
			if(transform.gameObject.isStatic && MainScr.debugMode){
				Debug.LogError("This object is static, and we are trying to change its transform z position");
			}
			transform.position = new Vector3(transform.position.x, transform.position.y, -103);

		}else{
			if(useLerping){
				// lerpTimer counts down by 60 per second, so the default t of 60 eases for about
				// one second. The blend factor rises from 0, at full offset, to 1, at the rest
				// position.
				if(lerpTimer > 0){
					Vector3 newPos = Vector3.Lerp(lerpPos, Vector3.zero, (1-lerpTimer/lerpTimerMax));
					lerpTimer = Mathf.MoveTowards(lerpTimer, 0, Time.deltaTime*60);
					transform.localPosition = defaultPosition + newPos;
				}else{
					transform.localPosition = defaultPosition;
				}
			}
		}
		if(HideAreaNumber == MainScr.currentArea){
			sprite.color = new Vector4(sprColor.r,sprColor.g,sprColor.b,sprColor.a/6);
		}
		// Checked after the first area test, so a match here overrides the one-sixth alpha. The
		// original color is restored only when neither number matches.
		if(HideAreaNumber2 == MainScr.currentArea){
			sprite.color = new Vector4(sprColor.r,sprColor.g,sprColor.b,0);
		}else if(HideAreaNumber != MainScr.currentArea && HideAreaNumber2!=MainScr.currentArea){
			sprite.color = sprColor;
		}
		// Runs after the area tint and overwrites it with the fading color.
		if(!LastForever){

			alpha.a = alpha.a - AlphaDecrease*60*Time.deltaTime;
			sprite.color = alpha;
			if(alpha.a <= 0 && DestroyWhenAlphaIsZero){
				Destroy(this.gameObject);
			}
		}
		// Works out to LightRadiusMaxSize - 0.125 plus 0.0625 times sin(4t). With the default of
		// 1, the scale swings between 0.8125 and 0.9375.
		LightRadius = (LightRadiusMaxSize - 0.25f + LightRadiusMaxSize)/2 + (LightRadiusMaxSize-(LightRadiusMaxSize - 0.25f))/4*Mathf.Sin(Time.time*4);
		transform.localScale = new Vector3(LightRadius,LightRadius,1);
	}
	public void LerpIntoPosition(Vector3 toPos, float t = 60){
		// World position minus the rest local position, with z cleared below so the easing stays
		// in the sprite's plane.
		Vector3 offset = transform.position - defaultPosition;
		//when using local, I needed to disregard the object's local transform for the lerp in order to make the movement smooth.
		lerpPos = offset - toPos;
		lerpPos.z = 0;
		lerpTimer = t;
		lerpTimerMax = t;
	}
}
