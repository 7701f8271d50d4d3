using UnityEngine;

public class CameraScript2D : MonoBehaviour {
	//This script is used for processing camera position logic, and also screen shake.
	//In addition, this takes over the camera panning when the player changes direction.
	private float panningDistance = 1.0f;		//How far the camera pans to the side when the player changes directions.
	public static GameObject CameraFollowTarget;//Member of CameraScript2D, contains what the camera should follow at (usually the player)
	private Vector2 cameraPosition = Vector2.zero;
	private Vector3 targetPosition = Vector3.zero;
    public Vector2 cameraOffset;
    private Vector2 dynamicCameraOffset;
	private Vector2 offsetPosition = Vector2.zero;
	private float cameraDistance;
	private Vector2 cameraPos;

	public float baseZoom			= 4.5f;		//Zoom that it starts at and returns to OnDie
	public float baseZoomSpeed		= 0.075f;	//See above
	public float zoom				= 4.5f;		//Current zoom, set external of CameraScript2D.
	public float targetZoom			= 4.5f;		//This is the zoom that it tries to achieve, will be the same as zoom if useTargetZoom is false
	public float zoomSpeed			= 0.05f;	//How fast the camera approaches this zoom
	public float screenShakeIntensity = 2;
	//This is whether or not the target zoom is overriding the actual zoom.
	public bool useTargetZoom 		= true;
	public Vector2 zoomClamp = new Vector2(1,32);
	public bool verticalPanning = true;
	private float crouchTimer 		= 0;
	private float crouchThreshold 	= 0.5f;
	private float crouchMax			= 3.5f;
	private Vector2 ratio;
	private Vector2 minPos;
    private Vector2 maxPos;
    public bool useCameraBoundary = false;

    public bool useInnerBoundary = true;

	private float panningPosition 	= 0;
	private float panningVertical	= 0;
	public float cameraFollowTimescale = 1;
	private float cameraPanningTimescale = 1;
	private Platformer3D p3d;
	private CharacterController pcc;
	private Vector2 screenShake = Vector2.zero;
	public float maxCameraFollowSpeed = 0;	//This is used for cutscenes, when the camera gets focus on a location/character that is far away, it will pan slowly.
	public bool lockToQuadrants = false;	//For things like star axis minigame
	public bool disableLerping = false;
	public bool ignorePanning = false;
	private float quadrantLock = 0;
	public CameraBorder cameraBorder;
	private Transform _transform;
	void Awake () {
		MainScr.CameraScript2D = this;
		_transform = transform;
		cameraDistance = transform.position.z;
	}

	void Start(){
		baseZoom = Camera.main.orthographicSize;
		zoom = baseZoom;
		p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
		pcc = MainScr.PlayerObj.GetComponent<CharacterController>();
		CameraFollowTarget = MainScr.PlayerObj;
	}
	void Update(){
		//Manual override of player position.
		if(MainScr.sys_debug == 1){
			if(Input.GetMouseButton(1)){
				if(MainScr.PlayerObj != null){
					if(p3d!= null){
						Vector3 pos = Input.mousePosition;
						pos = Camera.main.ScreenToWorldPoint(pos);
						p3d.Teleport(pos);
					}
				}
			}
		}
	}
		
	void FixedUpdate () {
		if(useTargetZoom){
			// The factor 60 scales the per-frame lerp rate to the time step, so zoomSpeed 0.05
			// closes about 5% of the gap per 1/60 s step.
			zoom = Mathf.Lerp(zoom, targetZoom, DeltaTimeGetter.dT*60*zoomSpeed);
		}else{
			zoom = Mathf.Lerp(zoom, baseZoom, DeltaTimeGetter.dT*60*zoomSpeed);
		}
		// Only the camera's size is clamped; zoom itself can drift outside zoomClamp, and
		// zoomRatio below uses the unclamped value.
		MainScr.MainCameraObj.orthographicSize = Mathf.Clamp(zoom, zoomClamp.x, zoomClamp.y);
		if(disableLerping){
			UpdatePosition(false);
		}else{
			UpdatePosition(true);
		}
	}
	public void UpdatePosition(bool lerp = true){
		UpdateScreenShake();
		// Scales cameraOffset with zoom, e.g. zoom 9 over baseZoom 4.5 doubles the offset.
		float zoomRatio = zoom / baseZoom;
		//The direction the player is facing.
		float facingDirection;
		// Any target other than the player pans as if facing right.
		if(CameraFollowTarget == MainScr.PlayerObj){
			facingDirection = p3d.facingDirection.x;
		}
		else{
			facingDirection = 1;
		}
		// Quadrant locking and unlerped mode both ease the pan back to centre instead of leading
		// the facing direction.
		if(lockToQuadrants || disableLerping){
			panningPosition = Mathf.Lerp(panningPosition, 0, DeltaTimeGetter.dT*60*0.04f*cameraPanningTimescale);
			panningVertical = Mathf.Lerp(panningVertical, 0, DeltaTimeGetter.dT*60*0.04f*cameraPanningTimescale);
		}
		else{
			if(!ignorePanning){
				if(facingDirection > 0){
					panningPosition = Mathf.Lerp(panningPosition, panningDistance, DeltaTimeGetter.dT*60*0.04f*cameraPanningTimescale);
				}else if(facingDirection < 0){
					panningPosition = Mathf.Lerp(panningPosition, -panningDistance, DeltaTimeGetter.dT*60*0.04f*cameraPanningTimescale);
				}
			}else{
				panningPosition = 0;
			}
			//This is how the camera gets downwards panning when we crouch!
			float tempCameraPanTimer = 0;
			// Falling counts as pressing down, so the camera leads a fall without input.
			bool fallDownwards = !p3d.Grounded && p3d.moveDirection.y < 0;
			float fallVelocity = fallDownwards ? p3d.moveDirection.y : 0;
			bool isPressingDown = Controller.ThumbStickL.y <= -0.5f || Controller.isButtonDown(Controller.Keys.Down) || fallDownwards;
			if(verticalPanning && isPressingDown && MainScr.sys_cutscene == 0){
				//Downward panning for player falling
				if(fallDownwards){
					// While falling, the vertical offset tracks the distance from camera to
					// character capsule centre.
					dynamicCameraOffset.y = pcc.bounds.center.y - _transform.position.y;
					tempCameraPanTimer = fallVelocity*0.5f;
				}
				else{
					// Crouching only starts to count after crouchThreshold seconds; crouchTimer
					// grows at 3 per second up to crouchMax.
					if(crouchTimer >= crouchThreshold){
						tempCameraPanTimer = crouchThreshold-crouchTimer;
					}
					crouchTimer = Mathf.MoveTowards(crouchTimer, crouchMax, DeltaTimeGetter.dT*3);
				}
			}
			else{
				// Releasing down or entering a cutscene restarts the crouch delay.
				crouchTimer = 0;
			}
			panningVertical = Mathf.Lerp(panningVertical, tempCameraPanTimer, DeltaTimeGetter.dT*60*0.04f*cameraPanningTimescale);
		}
		Vector3 targetPosUnmodded;
		if(CameraFollowTarget == MainScr.PlayerObj){
			// The capsule centre is used instead of the transform so the camera follows the body
			// rather than the pivot.
			targetPosUnmodded = pcc.bounds.center;	//Should handle all 4 CP cases
		}else{
			targetPosUnmodded = CameraFollowTarget.transform.position;
		}
		targetPosUnmodded.x += panningPosition;
		targetPosUnmodded.y += panningVertical;
		Vector2 tempOffsetPosition = cameraOffset * zoomRatio;
		if(lockToQuadrants){
			//Magic: I'm trying to convert the x and y position into a normalized position of the total level size which was previously between minPos and maxPos.
			//Essentially, I want to shift the base point to minPos, and then normalize using the ratio. I don't use minPos/ratio because it's also needed for
			//multiplying the ratio by the integer, for knowing what the camera position is.
			Vector2 normalizedCamPoint = new Vector2(targetPosUnmodded.x-(ratio.x/2)-minPos.x, targetPosUnmodded.y-(ratio.y/2)-minPos.y);
			targetPosUnmodded.x = minPos.x+ratio.x*(Mathf.Round(normalizedCamPoint.x/ratio.x)+0.5f);
			targetPosUnmodded.y = minPos.y+ratio.y*(Mathf.Round(normalizedCamPoint.y/ratio.y)+0.5f);
			// Cell centres are exact, so the zoom-scaled offset is dropped while locked.
			tempOffsetPosition = Vector2.zero;
			// quadrantLock at 1 removes the distance boost in the follow lerp, so jumps between
			// cells stay slow; it decays at 0.5 per second after unlocking.
			quadrantLock = 1;
		}
		offsetPosition = tempOffsetPosition;
		targetPosUnmodded += (Vector3) offsetPosition;
		if(lerp){
			var height = MainScr.MainCameraObj.orthographicSize;
			var width = height;
		    var widthOfHeight = height * Screen.width / Screen.height;
		    var range = 0f;
		    if (!lockToQuadrants)
			    range = Mathf.Max(0, Vector2.Distance(targetPosition, targetPosUnmodded) - 2) * 4;

		    Vector3 projectedCamMovement = (Vector3.Lerp(targetPosition, targetPosUnmodded, DeltaTimeGetter.dT*60*0.05f*(1+range*(1-quadrantLock))*cameraFollowTimescale) - targetPosition);

			if(maxCameraFollowSpeed > 0){
				// maxCameraFollowSpeed is in units per second, divided by 60 for one step.
				projectedCamMovement = Vector3.ClampMagnitude(projectedCamMovement, maxCameraFollowSpeed/60);
			}
			targetPosition += projectedCamMovement;
			
			if(!lockToQuadrants){
				quadrantLock = Mathf.MoveTowards(quadrantLock, 0, DeltaTimeGetter.dT*0.5f);
			}
		}else{
			targetPosition = targetPosUnmodded;
		}
		cameraPosition = new Vector2 (targetPosition.x, targetPosition.y);
		// The outer clamp keeps the centre inside the level; the inner clamp also keeps the view
		// edges inside.
		if(useCameraBoundary){
			cameraPosition.x = Mathf.Clamp(cameraPosition.x, minPos.x, maxPos.x);
			cameraPosition.y = Mathf.Clamp(cameraPosition.y, minPos.y, maxPos.y);
			if(useInnerBoundary){
				var height = MainScr.MainCameraObj.orthographicSize;
				var width = height;
			    var widthOfHeight = height * Screen.width / Screen.height;
			    
			    // widthOfHeight is the half-width of the orthographic view from the aspect ratio;
			    // "width" is the half-height.
			    Vector2 newMinXMaxX = new Vector2(minPos.x + widthOfHeight, maxPos.x - widthOfHeight);
			    Vector2 newMinYMaxY = new Vector2(minPos.y + width, maxPos.y - width);
				// If the level is narrower than the view, the camera centres on the level instead
				// of getting an inverted clamp range.
				if (newMinXMaxX.x > newMinXMaxX.y) {
					newMinXMaxX = new Vector2((minPos.x + maxPos.x)/2, (minPos.x + maxPos.x)/2);
				}
				if (newMinYMaxY.x > newMinYMaxY.y) {
					newMinYMaxY = new Vector2((minPos.y + maxPos.y)/2, (minPos.y + maxPos.y)/2);
				}
				
				cameraPosition.x = Mathf.Clamp(cameraPosition.x, newMinXMaxX.x, newMinXMaxX.y);
				cameraPosition.y = Mathf.Clamp(cameraPosition.y, newMinYMaxY.x, newMinYMaxY.y);
			}
		}
		Vector3 CameraPos = new Vector3(cameraPosition.x, cameraPosition.y,cameraDistance);

		// This adjusts the camera based on screen shake
		CameraPos += new Vector3(screenShake.x, screenShake.y);
		_transform.position = CameraPos;
	}

	//Sets the camera target back to the player.


	public void ResetCameraTarget(){
		// Restores the lead at once when panning was ignored, so regaining the player target does
		// not snap through centre.
		if(ignorePanning){
			float facingDirection = p3d.facingDirection.x;
			if(facingDirection > 0){
				panningPosition = panningDistance;
			}else if(facingDirection < 0){
				panningPosition = -panningDistance;
			}
		}
		ignorePanning = false;
		CameraFollowTarget = MainScr.PlayerObj;
	}
	public void ResetCamera(){
		// Zoom, speed and target are reset before the unlerped update so the camera jumps straight
		// to its default framing.
		CameraScript.resetScreenShake();
		ResetCameraZoom();
		ResetCameraSpeed();
		ResetCameraTarget();
		lockToQuadrants = false;
		UpdatePosition(false);
	}
	//Updates screenShake... Corresponds to "resetScreenShake" found in CameraScript. That function just resets the values how they would be. Lolol.
	void UpdateScreenShake(){
		Vector2 SS = CameraScript.sys_screen_shake;
		float SSM = CameraScript.sys_screen_shake_multiplier;
		if(SS.x > 0 || SS.y > 0){
			if(SSM > 0 && MainScr.screenShake > 0){
				Vector2 shakeTarget = Vector2.zero;
				// The divisor is a multiplier: a larger multiplier gives a smaller default shake,
				// and each axis is capped at 2.
				shakeTarget.x = Random.Range(0, Mathf.Min(2,SS.x))/SSM - Random.Range(0, Mathf.Min(2,SS.x)/SSM);
				shakeTarget.y = Random.Range(0, Mathf.Min(2,SS.y))/SSM - Random.Range(0, Mathf.Min(2,SS.y)/SSM);
				//Balanced shake
				if(CameraScript.sys_screen_shake_type == 1){
					shakeTarget.x = Random.Range(0, Mathf.Min(2,SS.x))*SSM - Random.Range(0, Mathf.Min(2,SS.x)*SSM);
					shakeTarget.y = Random.Range(0, Mathf.Min(2,SS.y))*SSM - Random.Range(0, Mathf.Min(2,SS.y)*SSM);
				}
				//Vertical oscillation, down to up
				else if(CameraScript.sys_screen_shake_type == 2){
					// Types 2 and 3 give a sine whose amplitude fades as the remaining shake falls
					// toward zero; sys_screen_shake_init.y must not be zero.
					shakeTarget.y = Mathf.Sin(CameraScript.sys_screen_shake.y/CameraScript.sys_screen_shake_interval*Mathf.PI)*SSM * CameraScript.sys_screen_shake.y/CameraScript.sys_screen_shake_init.y;
				}
				//Vertical oscillation, up to down
				else if(CameraScript.sys_screen_shake_type == 3){
					shakeTarget.y = Mathf.Sin(-CameraScript.sys_screen_shake.y/CameraScript.sys_screen_shake_interval*Mathf.PI)*SSM * CameraScript.sys_screen_shake.y/CameraScript.sys_screen_shake_init.y;
				}
				screenShake = Vector2.Lerp(screenShake, shakeTarget, DeltaTimeGetter.dT*60*screenShakeIntensity/10);
			}
			else{
				screenShake = Vector2.Lerp(screenShake, Vector2.zero, DeltaTimeGetter.dT*60*screenShakeIntensity/10);
			}
		}else{
			screenShake = Vector2.Lerp(screenShake, Vector2.zero, DeltaTimeGetter.dT*60*screenShakeIntensity/10);
		}
		// Shake counters run down by one per 1/60 s step whether or not shaking is enabled.
		CameraScript.sys_screen_shake.x = Mathf.MoveTowards(CameraScript.sys_screen_shake.x, 0, DeltaTimeGetter.dT*60);
		CameraScript.sys_screen_shake.y = Mathf.MoveTowards(CameraScript.sys_screen_shake.y, 0, DeltaTimeGetter.dT*60);
		cameraBorder.UpdateBorderPos();
	}
	public void SetCameraBoundary(Vector2 min, Vector2 max, Vector2 ratio){
		minPos = min;
		maxPos = max;
		this.ratio = ratio;
	}
	public void SetCameraZoom(float target, float speed){
		targetZoom = target;
		zoomSpeed = speed;
	}
	public void ResetCameraZoom(){
		targetZoom = baseZoom;
		zoomSpeed = baseZoomSpeed;
	}
	public void ResetCameraZoomInstant(){
		targetZoom = baseZoom;
		zoomSpeed = 1;
	}
	public void ResetCameraSpeed(){
		maxCameraFollowSpeed = 0;
		cameraFollowTimescale = 1;
	}
	public bool IsVectorInView(Vector3 point)
	{
		// This compares the distance from the camera on each axis against the half-extents of the view.
		Vector2 diff = new Vector2(Mathf.Abs(_transform.position.x - point.x), Mathf.Abs(_transform.position.y - point.y));
		var height = MainScr.MainCameraObj.orthographicSize;
		var width = height;
	    var widthOfHeight = height * Screen.width / Screen.height;
	    if(diff.x <= widthOfHeight && diff.y <= width) {
	        return true;
	    }
	    return false;
	}
	public bool IsBoundsInView (Bounds bounds)
	{

		var height = MainScr.MainCameraObj.orthographicSize;
		var width = height;
	    var widthOfHeight = height * Screen.width / Screen.height;
	    var bleft = new Vector2(_transform.position.x - widthOfHeight, _transform.position.y - width);
		var bright = new Vector2(_transform.position.x + widthOfHeight, _transform.position.y + width);
		// An overlap test of the bounds against the current view rectangle, shake included.
		if(bounds.min.x <= bright.x) {
	        if(bounds.max.x >= bleft.x) {
	            if(bounds.min.y <= bright.y) {
	                if(bounds.max.y >= bleft.y) {
	                    // bounds inside screen borders
	                    return true;
	                }
	            }
	        }
	    }
	    return false;
	}
	public Vector2 GetScreenShake(){
		return screenShake;
	}
	//Visuals for gizmos.
	void OnDrawGizmosSelected(){
		Gizmos.color = new Color(1, 0, 0, 0.5f);
		Gizmos.DrawCube(cameraPosition, new Vector3(1, 1, 1));
	}
}
