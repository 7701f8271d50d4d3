/*
 * Makes a solid block that flips between solid and passable on a timer, playing a sound and
 * briefly shaking its sprite at each flip. FixedUpdate advances the timer and decides the flip.
 * Update applies it by enabling the collider, blending the color and setting depth. Switching to
 * solid is held back while the player's capsule overlaps the block, so the player is not trapped
 * inside it.
 */
using UnityEngine;

public class CastleBGSolid : MonoBehaviour
{
	/// <summary>
	/// Counted at 60 per second; for example, with a frequency of 120 the block flips about every
	/// two seconds.
	/// </summary>
	public float step;
	public float frequency;
	public bool loop = true;
	public SpriteRenderer spr;
	public Color DarkColor;

	private BoxCollider bc;
	private Color InitColor;
	private Color color;
	private bool alwaysEnable = false;
	bool collisionEnabled;
	bool canPlaySFX = true;
	bool finished;

	CharacterController cc;
	
	Vector3 SpriteInitPos;
	
	float shaking;
	
	public AudioClip sfx;
	public AudioSource audioSource;

	// Use this for initialization
	void Start ()
	{
		bc = GetComponent<BoxCollider>();
		color = spr.color;
		InitColor = spr.color;
		SpriteInitPos = spr.transform.localPosition;
		cc = MainScr.PlayerObj.GetComponent<CharacterController>();
	}
	
	void FixedUpdate()
	{
		if (!MainScr.isGlobalPaused())
		{
			StepUpdate();
		}
	}
	// Update is called once per frame
	void Update ()
	{
		if (!MainScr.isGlobalPaused())
		{
			MomoUpdate();
		}
	}

	void StepUpdate()
	{
		step += 60f * Time.deltaTime;
		if (step > frequency && !finished)
		{
			MainScr.audioHandler.PlayOneShot(audioSource, sfx, AudioHandler.AudioType.SFX);
			
			collisionEnabled = !collisionEnabled;
			// 15 ticks of shaking, about a quarter of a second at 60 per second.
			shaking = 15f;
			
			// Without loop, the state flips only once and then stays.
			if (loop)
			{
				step = 0;
			}
			else
			{
				finished = true;
			}
		}
	}

	void MomoUpdate()
	{
		if (collisionEnabled)
		{
			// The block's rectangle is bc.size centred on the transform position. The player's
			// rectangle is 2·radius wide and cc.height tall, measured upward from the controller's
			// position.
			Rect tempContainer = new Rect((Vector2)(this.transform.position - bc.size / 2), bc.size);
			Rect platformerContainer = new Rect((Vector2)cc.transform.position + new Vector2(-cc.radius, 0), new Vector2(cc.radius*2, cc.height));
			// While the player overlaps, collisionEnabled stays true, so enabling is retried every
			// frame until the player leaves.
			if (!tempContainer.Overlaps(platformerContainer) || alwaysEnable)
			{
				bc.enabled = true; 
			}
		}else
		{
			bc.enabled = false; 
		}
		
		if (!bc.enabled)
		{
			// The color eases toward DarkColor when passable and back to InitColor when solid.
			// Depth switches between z -98 and z -109.
			color = Vector4.Lerp(color, DarkColor, 9f * Time.deltaTime);
			this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, -98f);
		}else{
			color = Vector4.Lerp(color, InitColor, 9f * Time.deltaTime);
			this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, -109f);
		}
		audioSource.transform.position = new Vector3(audioSource.transform.position.x, audioSource.transform.position.y, -100f);
		
		spr.color = color;
		
		if (shaking > 0f)
		{
			shaking -= 60f * Time.deltaTime; 
		}
		if (shaking <= 0)
		{
			shaking = 0;
		}

		// While shaking, the sprite jitters up to ±0.025 around its start position, then snaps
		// back to it.
		float shakeIntensity = 0.025f;
		if (shaking > 0)
		{
			spr.transform.localPosition = new Vector3(SpriteInitPos.x + Random.Range(-shakeIntensity, shakeIntensity), SpriteInitPos.y + Random.Range(-shakeIntensity, shakeIntensity), SpriteInitPos.z);
		}else{
			spr.transform.localPosition = SpriteInitPos;
		}
	}
}
