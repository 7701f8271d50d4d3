/*
 * Swaps and animates a character's face textures. SetFace picks one eye, mouth and brow texture
 * from the inspector arrays for each numbered face. An unpaused fixed-step loop then plays a
 * talking mouth and a periodic blink on top of the chosen face. Awake takes the renderer's
 * materials by index and must run before SetFace, since every face change writes through them.
 * MouthUpdate runs before FaceUpdate, and both call SetFace again to restore textures; next_face
 * decides which face a blink ends on.
 */
using UnityEngine;

public class FaceAnimation : MonoBehaviour
{
	[Header("--------------Values for face swap--------------")]
	public int StandardFace;
	public int HurtFace;
	public int AttackFace;
	public int PrayFace;

    [Header("--------------Materials assigned manually--------------")]
    public int customEyeR_mat;
    public int customEyeL_mat;
    public int customMouth_mat;
    public int customBrow_mat;

    [Header("--------------Textures for face swap--------------")]
	public Texture[] eyes;
	public Texture[] brow;
	public Texture[] mouth;
	/// <summary>
	/// Frames cycled by MouthUpdate while talking; it must hold at least one texture or the index
	/// there goes out of range.
	/// </summary>
	public Texture[] mouthSpeak;

	[Header("--------------Internal, ignore!--------------")]
	public int currentFace;
	/// <summary>
	/// Face that SetFace switches to at blink step 18. Most faces set it to themselves and face 22
	/// sets 23. Faces 1 to 7 leave the previous value in place.
	/// </summary>
	public int next_face;

	/// <summary>
	/// Blink timer that grows by 60 per second of fixed time in FaceUpdate; it wraps to 0 past 180
	/// only on the blinking faces.
	/// </summary>
	public float step;
	public bool NeverBlink;
	
	//Blink anim
	public bool blink;
	/// <summary>
	/// Counts fixed steps since the blink sequence began; FaceUpdate acts only on the values 6, 7,
	/// 18, 19 and 20.
	/// </summary>
	public float blink_step;
	/// <summary>
	/// When true, a blink keeps its texture swaps but skips the UV stretching; SetFace clears it.
	/// </summary>
	bool half_blink;
	
	//Mouth anim
	public float MouthAnimStep;
	/// <summary>
	/// MouthAnimStep times each speaking frame, which switches past 7. MouthAnimStep2 times the
	/// whole burst, which ends past 60. Both grow by 60 per second.
	/// </summary>
	public float MouthAnimStep2;
	/// <summary>
	/// Current index into mouthSpeak; AnimMouth does not reset it, so a new burst continues from
	/// the last frame shown.
	/// </summary>
	public int MouthTexID;
	public bool MouthAnim = false;

	/// <summary>
	/// UV scale and offset that FaceUpdate writes to the eye and brow materials on every call; the
	/// blink edits them and ResetEyes restores the neutral values.
	/// </summary>
	Vector2 eyeR_scale;
	Vector2 eyeR_offset;
	Vector2 eyeL_scale;
	Vector2 eyeL_offset;
	Vector2 brow_offset;
	/// <summary>
	/// Material instances taken from the renderer in Awake; all texture and UV writes go through
	/// these four references.
	/// </summary>
	Material eyeR_mat;
	Material eyeL_mat;
	Material mouth_mat;
	Material brow_mat;
	
	void Awake()
	{
		blink = false;
		blink_step = 0;
		// Reading rend.materials gives instances owned by this renderer, so texture changes affect
		// only this character. Without a Renderer these fields stay null and the SetFace call
		// below fails on them.
		Renderer rend = GetComponent<Renderer>();
		if (rend != null)
		{ 
			eyeL_mat = rend.materials[customEyeL_mat];
			rend.materials[3] = eyeL_mat;
			eyeR_mat = rend.materials[customEyeR_mat];
			rend.materials[3] = eyeR_mat;
			mouth_mat = rend.materials[customMouth_mat];
			rend.materials[1] = mouth_mat;
			brow_mat = rend.materials[customBrow_mat];
			rend.materials[2] = brow_mat;
		}
		
		// Eye UVs are set to neutral before the first face is applied, so the first FaceUpdate
		// writes scale 1 and offset 0.
		ResetEyes();


		SetFace(StandardFace);
		
	}
	
	public void ResetEyes()
	{
		// Neutral UVs: scale 1 and offset 0 for both eyes, offset 0 for the brow.
		eyeR_scale = new Vector2(1,1);
		eyeR_offset = new Vector2(0,0);
		eyeL_scale = new Vector2(1,1);
		eyeL_offset = new Vector2(0,0);
		brow_offset = new Vector2(0,0);
	}
	
	public void SetFace(int facetype)
	{
		// A facetype outside 0 to 39 still updates currentFace but leaves every texture and
		// next_face as they were.
		currentFace = facetype;
		half_blink = false;
		
		// Each branch gives both eyes the same texture, then sets mouth and brow; for example face
		// 3 uses eyes[2], mouth[3] and brow[2].
		if (facetype == 0)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[0]);
			eyeL_mat.SetTexture("_MainTex", eyes[0]);

			mouth_mat.SetTexture("_MainTex", mouth[2]);
			
			brow_mat.SetTexture("_MainTex", brow[0]);
			
			next_face = 0;
		}
		else if (facetype == 1)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[0]);
			eyeL_mat.SetTexture("_MainTex", eyes[0]);

			mouth_mat.SetTexture("_MainTex", mouth[2]);
			
			brow_mat.SetTexture("_MainTex", brow[1]);
		}
		else if (facetype == 2)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[0]);
			eyeL_mat.SetTexture("_MainTex", eyes[0]);

			mouth_mat.SetTexture("_MainTex", mouth[0]);
			
			brow_mat.SetTexture("_MainTex", brow[0]);
		}
		else if (facetype == 3)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[2]);
			eyeL_mat.SetTexture("_MainTex", eyes[2]);

			mouth_mat.SetTexture("_MainTex", mouth[3]);

			brow_mat.SetTexture("_MainTex", brow[2]);
		}
		else if (facetype == 4)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[1]);
			eyeL_mat.SetTexture("_MainTex", eyes[1]);

			mouth_mat.SetTexture("_MainTex", mouth[1]);
			
			brow_mat.SetTexture("_MainTex", brow[2]);
		}
		else if (facetype == 5)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[1]);
			eyeL_mat.SetTexture("_MainTex", eyes[1]);

			mouth_mat.SetTexture("_MainTex", mouth[0]);
			
			brow_mat.SetTexture("_MainTex", brow[0]);
		}
		else if (facetype == 6)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[2]);
			eyeL_mat.SetTexture("_MainTex", eyes[2]);

			mouth_mat.SetTexture("_MainTex", mouth[5]);
			
			brow_mat.SetTexture("_MainTex", brow[2]);
		}

		else if (facetype == 7)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[0]);
			eyeL_mat.SetTexture("_MainTex", eyes[0]);

			mouth_mat.SetTexture("_MainTex", mouth[4]);
			
			brow_mat.SetTexture("_MainTex", brow[1]);
		}
		else if (facetype == 8)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[0]);
			eyeL_mat.SetTexture("_MainTex", eyes[0]);

			mouth_mat.SetTexture("_MainTex", mouth[1]);
			
			brow_mat.SetTexture("_MainTex", brow[1]);
			
			next_face = 8;
		}
		else if (facetype == 9)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[0]);
			eyeL_mat.SetTexture("_MainTex", eyes[0]);

			mouth_mat.SetTexture("_MainTex", mouth[0]);
			
			brow_mat.SetTexture("_MainTex", brow[1]);
			
			next_face = 9;
		}
		else if (facetype == 10)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[0]);
			eyeL_mat.SetTexture("_MainTex", eyes[0]);

			mouth_mat.SetTexture("_MainTex", mouth[1]);
			
			brow_mat.SetTexture("_MainTex", brow[2]);
			
			next_face = 10;
		}
		else if (facetype == 11)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[0]);
			eyeL_mat.SetTexture("_MainTex", eyes[0]);

			mouth_mat.SetTexture("_MainTex", mouth[0]);
			
			brow_mat.SetTexture("_MainTex", brow[1]);
			
			next_face = 11;
		}
		else if (facetype == 12)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[2]);
			eyeL_mat.SetTexture("_MainTex", eyes[2]);

			mouth_mat.SetTexture("_MainTex", mouth[1]);
			
			brow_mat.SetTexture("_MainTex", brow[2]);
			
			next_face = 12;
		}
		else if (facetype == 13)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[0]);
			eyeL_mat.SetTexture("_MainTex", eyes[0]);
			
			mouth_mat.SetTexture("_MainTex", mouth[4]);
			
			brow_mat.SetTexture("_MainTex", brow[2]);
			
			next_face = 13;
		}
		else if (facetype == 14)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[1]);
			eyeL_mat.SetTexture("_MainTex", eyes[1]);

			mouth_mat.SetTexture("_MainTex", mouth[2]);
			
			brow_mat.SetTexture("_MainTex", brow[0]);
			
			next_face = 14;
		}
		else if (facetype == 15)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[0]);
			eyeL_mat.SetTexture("_MainTex", eyes[0]);

			mouth_mat.SetTexture("_MainTex", mouth[0]);
			
			brow_mat.SetTexture("_MainTex", brow[0]);

			next_face = 15;
		}
		else if (facetype == 16)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[0]);
			eyeL_mat.SetTexture("_MainTex", eyes[0]);
			
			mouth_mat.SetTexture("_MainTex", mouth[0]);
			
			brow_mat.SetTexture("_MainTex", brow[0]);
			
			next_face = 16;
		}
		else if (facetype == 17)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[1]);
			eyeL_mat.SetTexture("_MainTex", eyes[1]);

			mouth_mat.SetTexture("_MainTex", mouth[1]);
			
			brow_mat.SetTexture("_MainTex", brow[2]);
			
			next_face = 17;
		}
		else if (facetype == 18)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[1]);
			eyeL_mat.SetTexture("_MainTex", eyes[1]);
			
			mouth_mat.SetTexture("_MainTex", mouth[2]);
			
			brow_mat.SetTexture("_MainTex", brow[2]);
			
			next_face = 18;
		}
		else if (facetype == 19)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[1]);
			eyeL_mat.SetTexture("_MainTex", eyes[1]);

			mouth_mat.SetTexture("_MainTex", mouth[1]);
			
			brow_mat.SetTexture("_MainTex", brow[2]);
			
			next_face = 19;
		}
		else if (facetype == 20)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[2]);
			eyeL_mat.SetTexture("_MainTex", eyes[2]);

			mouth_mat.SetTexture("_MainTex", mouth[6]);
			
			brow_mat.SetTexture("_MainTex", brow[2]);
			
			next_face = 20;
		}
		else if (facetype == 21)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[0]);
			eyeL_mat.SetTexture("_MainTex", eyes[0]);

			mouth_mat.SetTexture("_MainTex", mouth[0]);
			
			brow_mat.SetTexture("_MainTex", brow[0]);
			
			next_face = 21;
		}
		else if (facetype == 22)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[2]);
			eyeL_mat.SetTexture("_MainTex", eyes[2]);

			mouth_mat.SetTexture("_MainTex", mouth[2]);
			
			brow_mat.SetTexture("_MainTex", brow[1]);
			
			// Face 22 hands over to 23 when its blink reaches step 18. Since FaceUpdate blinks
			// only on StandardFace or 22, face 23 then stops blinking unless it is StandardFace.
			next_face = 23;
		}
		else if (facetype == 23)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[2]);
			eyeL_mat.SetTexture("_MainTex", eyes[2]);

			mouth_mat.SetTexture("_MainTex", mouth[2]);
			
			brow_mat.SetTexture("_MainTex", brow[1]);
			
			next_face = 23;
		}
		else if (facetype == 24)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[0]);
			eyeL_mat.SetTexture("_MainTex", eyes[0]);

			mouth_mat.SetTexture("_MainTex", mouth[6]);
			
			brow_mat.SetTexture("_MainTex", brow[2]);
			
			next_face = 24;
		}
		else if (facetype == 25)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[2]);
			eyeL_mat.SetTexture("_MainTex", eyes[2]);
			
			mouth_mat.SetTexture("_MainTex", mouth[5]);
			
			brow_mat.SetTexture("_MainTex", brow[2]);
			
			next_face = 25;
		}
		else if (facetype == 26)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[2]);
			eyeL_mat.SetTexture("_MainTex", eyes[2]);

			mouth_mat.SetTexture("_MainTex", mouth[5]);
			
			brow_mat.SetTexture("_MainTex", brow[2]);
			
			next_face = 26;
		}
		else if (facetype == 27)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[0]);
			eyeL_mat.SetTexture("_MainTex", eyes[0]);

			mouth_mat.SetTexture("_MainTex", mouth[0]);
			
			brow_mat.SetTexture("_MainTex", brow[0]);
			
			next_face = 27;
		}
		else if (facetype == 28)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[2]);
			eyeL_mat.SetTexture("_MainTex", eyes[2]);
			
			mouth_mat.SetTexture("_MainTex", mouth[6]);
			
			brow_mat.SetTexture("_MainTex", brow[0]);
			
			next_face = 28;
		}
		else if (facetype == 29)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[0]);
			eyeL_mat.SetTexture("_MainTex", eyes[0]);
			
			mouth_mat.SetTexture("_MainTex", mouth[0]);
			
			brow_mat.SetTexture("_MainTex", brow[0]);
			
			next_face = 29;
		}
		else if (facetype == 30)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[1]);
			eyeL_mat.SetTexture("_MainTex", eyes[1]);

			mouth_mat.SetTexture("_MainTex", mouth[1]);
			
			brow_mat.SetTexture("_MainTex", brow[0]);
			
			next_face = 30;
		}
		else if (facetype == 31)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[1]);
			eyeL_mat.SetTexture("_MainTex", eyes[1]);

			mouth_mat.SetTexture("_MainTex", mouth[1]);
			
			brow_mat.SetTexture("_MainTex", brow[2]);
			
			next_face = 31;
		}

		else if (facetype == 32)
		{
			// Face 32 is the only face that reads eyes[4].
			eyeR_mat.SetTexture("_MainTex", eyes[4]);
			eyeL_mat.SetTexture("_MainTex", eyes[4]);

			mouth_mat.SetTexture("_MainTex", mouth[1]);
			
			brow_mat.SetTexture("_MainTex", brow[2]);
			
			next_face = 32;
		}
		else if (facetype == 33)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[0]);
			eyeL_mat.SetTexture("_MainTex", eyes[0]);

			mouth_mat.SetTexture("_MainTex", mouth[0]);
			
			brow_mat.SetTexture("_MainTex", brow[1]);
			
			next_face = 33;
		}
		else if (facetype == 34)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[1]);
			eyeL_mat.SetTexture("_MainTex", eyes[1]);

			mouth_mat.SetTexture("_MainTex", mouth[1]);
			
			brow_mat.SetTexture("_MainTex", brow[2]);
			
			next_face = 34;
		}
		else if (facetype == 35)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[0]);
			eyeL_mat.SetTexture("_MainTex", eyes[0]);
			
			mouth_mat.SetTexture("_MainTex", mouth[0]);
			
			brow_mat.SetTexture("_MainTex", brow[0]);
			
			next_face = 35;
		}
		else if (facetype == 36)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[1]);
			eyeL_mat.SetTexture("_MainTex", eyes[1]);

			mouth_mat.SetTexture("_MainTex", mouth[0]);
			
			brow_mat.SetTexture("_MainTex", brow[0]);
			
			next_face = 36;
		}
		else if (facetype == 37)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[0]);
			eyeL_mat.SetTexture("_MainTex", eyes[0]);
			
			mouth_mat.SetTexture("_MainTex", mouth[0]);
			
			brow_mat.SetTexture("_MainTex", brow[1]);
			
			next_face = 37;
		}
		else if (facetype == 38)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[1]);
			eyeL_mat.SetTexture("_MainTex", eyes[1]);

			mouth_mat.SetTexture("_MainTex", mouth[1]);
			
			brow_mat.SetTexture("_MainTex", brow[1]);
			
			next_face = 38;
		}
		else if (facetype == 39)
		{
			eyeR_mat.SetTexture("_MainTex", eyes[0]);
			eyeL_mat.SetTexture("_MainTex", eyes[0]);

			mouth_mat.SetTexture("_MainTex", mouth[1]);
			
			brow_mat.SetTexture("_MainTex", brow[0]);
			
			next_face = 39;
		}
	}
	
	public void AnimMouth()
	{
		// Calling this again mid-burst zeroes the burst timer, so repeated calls make the talking
		// last longer.
		MouthAnimStep = 0f;
		MouthAnimStep2 = 0f;
		MouthAnim = true;
	}

	void MouthUpdate()
	{
		if (MouthAnim == true)
		{
			// Time.deltaTime in FixedUpdate is the fixed step. At 0.02 s each call adds 1.2, so
			// the mouth frame changes every 6 calls, about 0.12 s.
			MouthAnimStep += 60f * Time.deltaTime;
			MouthAnimStep2 += 60f * Time.deltaTime;
			if (MouthAnimStep > 7f)
			{
				MouthTexID++;
				// Wraps back to the first speaking frame after the last.
				if (MouthTexID >= mouthSpeak.Length)
				{
					MouthTexID = 0;
				}
				mouth_mat.SetTexture("_MainTex", mouthSpeak[MouthTexID]);
				MouthAnimStep = 0f;
			}
			// Past 60 units, one second of game time, talking stops and SetFace(currentFace)
			// restores the face's own mouth texture.
			if (MouthAnimStep2 > 60f)
			{
				MouthAnimStep = 0f;
				MouthAnim = false;
				this.SetFace(currentFace);
			}
		}
		else
		{
			// Timers are held at zero while not talking.
			MouthAnimStep = 0f;
			MouthAnimStep2 = 0f;
		}
	}
	
	void FixedUpdate()
	{	
		// Nothing advances while the game is globally paused, so the mouth and blink timers freeze
		// where they are.
		if (MainScr.isGlobalPaused() == false)
        {
			MouthUpdate();
			FaceUpdate();
		}
			
	}

	void FaceUpdate()
	{
		// step advances on every face but wraps only on the blinking ones. On other faces it keeps
		// growing, so returning to a blinking face with step above 180 starts a blink at once.
		step += 60f * Time.deltaTime;
		
		//Blink
		if (currentFace == StandardFace || currentFace == 22)
		{
			// Between 120 and 180, blink_step is zeroed on every call. The sequence only starts
			// counting once step passes 180 and wraps to 0, giving one blink per 180 units, or 3
			// seconds.
			if (step > 120)
			{
				blink = true;
				blink_step = 0;
			}
			
			if (step > 180)
			{
				step = 0;
				
			}
		}
		else if (currentFace == AttackFace || currentFace == HurtFace || currentFace == PrayFace)
		{
			// These faces hold the eyes open: blinking is cancelled and the eye and brow UVs
			// return to neutral on every step.
			blink = false;
			blink_step = 0;
			ResetEyes();
		}
		
		
		// NeverBlink is checked after the face rules, so it cancels blinking on every face.
		if (NeverBlink == true)
		{
			blink = false;
			blink_step = 0;
		}
		
		// Once started, blink stays true and blink_step keeps counting past 20 with no effect
		// until step next passes 120.
		if (blink == true)
		{
			blink_step++;
			
			// Step 6 stretches the eyes to y scale 1.75, shifts them down 0.3 and lifts the brow
			// by 0.1. The brow stays raised until step 20.
			if (blink_step == 6)
			{
				
					if (half_blink == false)
					{
						eyeR_offset = new Vector2(0,-0.3f);
						eyeL_offset = new Vector2(0,-0.3f);
					
						eyeR_scale = new Vector2(eyeR_scale.x, 1.75f);
						eyeL_scale = new Vector2(eyeL_scale.x, 1.75f);
					
						brow_offset = new Vector2(0, 0.1f);
					}
			}
			else if (blink_step == 7)
			{
				if (half_blink == false)
				{
					eyeR_offset = new Vector2(0,0);
					eyeL_offset = new Vector2(0,0);
				
					eyeR_scale = new Vector2(eyeR_scale.x, 1);
					eyeL_scale = new Vector2(eyeL_scale.x, 1);
				}
					
					// The eyes[1] swap happens even when half_blink is set. It lasts 11 steps,
					// until SetFace at step 18 restores the face's own eyes.
					eyeR_mat.SetTexture("_MainTex", eyes[1]);
					eyeL_mat.SetTexture("_MainTex", eyes[1]);
			}
			
			if (blink_step == 18)
			{
				// SetFace puts the face's textures back, or moves to next_face, and clears
				// half_blink. The eyes are then stretched again and ease back through scale 1.5
				// and offset -0.2 at step 19 to neutral at step 20.
				SetFace(next_face);
				
				if (half_blink == false)
				{
				
				
					eyeR_offset = new Vector2(0,-0.3f);
					eyeL_offset = new Vector2(0,-0.3f);
				
					eyeR_scale = new Vector2(eyeR_scale.x, 1.75f);
					eyeL_scale = new Vector2(eyeL_scale.x, 1.75f);
				}
			}
			else if (blink_step == 19)
			{
				
				if (half_blink == false)
				{
					eyeR_offset = new Vector2(0,-0.2f);
					eyeL_offset = new Vector2(0,-0.2f);
				
					eyeR_scale = new Vector2(eyeR_scale.x, 1.5f);
					eyeL_scale = new Vector2(eyeL_scale.x, 1.5f);
				}
				
			}
			else if (blink_step == 20)
			{
					if (half_blink == false)
					{
						eyeR_offset = new Vector2(0,0);
						eyeL_offset = new Vector2(0,0);
					
						eyeR_scale = new Vector2(eyeR_scale.x, 1);
						eyeL_scale = new Vector2(eyeL_scale.x, 1);
					
						brow_offset = new Vector2(0,0);
					}
			}
		}
		
		
		// UVs are written on every call, blinking or not, so any change to the fields shows on the
		// next fixed step.
		eyeL_mat.SetTextureScale("_MainTex", eyeL_scale);
		eyeL_mat.SetTextureOffset("_MainTex", eyeL_offset);
		
		eyeR_mat.SetTextureScale("_MainTex", eyeR_scale);
		eyeR_mat.SetTextureOffset("_MainTex", eyeR_offset);
		
		brow_mat.SetTextureOffset("_MainTex", brow_offset);
	}
}
