/*
 * Shows one dialogue text in a box instantiated from the manager's prefab. start builds and
 * initialises the box. For measured boxes it lays out the text character by character with the
 * prefab's Text to find the size. With a target, it places the box above or below that object,
 * converts the point from world to canvas units and clamps it inside the canvas. update keeps the
 * box on the target, shows the arrow and optional icon once the box is done, and starts fading on
 * Confirm or Cancel; fadeOutBox then removes the box and asks the manager for the next action.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueText : DialogueAction {

	Vector2 position;
	protected string text;
	protected GameObject icon;
	public DialogueBox currentBox;
	public DialogueBoxAnswer currentAnswerBox;

	public Rect rect;
	public GameObject target;
	public bool setTarget;
	public bool dynamic;
	public bool dynamicSize;
	public Rect displayPosition;
	protected Rect promptDisplayPosition;
	public bool displayAbove = true;
	/// <summary>
	/// World-space offset from the target's position. start adds half the box height, the target's
	/// height and the tail gap to it.
	/// </summary>
	protected Vector2 dk = Vector2.zero;
	protected Vector2 promptDisplayOffset = Vector2.zero;
	protected bool arrowSpacing = true;
	/// <summary>
	/// Minimum box size, in canvas units, for measured boxes.
	/// </summary>
	protected Vector2 textBoxMinSize = new Vector2(128, 128);
	protected bool overrideOffset;
	/// <summary>
	/// Margin kept between the box edge and the canvas edge when clamping.
	/// </summary>
	protected float dl = 16;
	protected bool unclamp;
	protected int textAlignment;
	protected bool useTMPText;
	protected bool hideDialogueBox;
	/// <summary>
	/// Extra world-space gap for the tail: added when the box is above the target, subtracted when
	/// it is below.
	/// </summary>
	float tailOffsetY = 0.5f;

	public DialogueText(){}
	public DialogueText(string text){
		this.text = text;
	}

	public DialogueText(string text, Vector2 position){
		this.text = text;
		this.position = position;
	}

	/// <summary>
	/// The rect serves as both position and size, unmeasured.
	/// </summary>
	public DialogueText(string text, Rect rect){
		this.text = text;
		this.rect = rect;
		this.dynamic = true;
		this.dynamicSize = false;
	}

	/// <summary>
	/// With a target, the box is measured from its text and follows the target.
	/// </summary>
	public DialogueText(string text, GameObject target, bool displayAbove = true, bool overrideOffset = false){
		this.text = text;
		this.target = target;
		this.displayAbove = displayAbove;
		this.overrideOffset = overrideOffset;
		setTarget = true;
		this.dynamic = true;
		this.dynamicSize = true;
	}

	public DialogueText(string text, GameObject target, Vector2 displayOffset, bool displayAbove = true, bool overrideOffset = false){
		this.text = text;
		this.target = target;
		this.displayAbove = displayAbove;
		this.dk = displayOffset;
		this.overrideOffset = overrideOffset;
		setTarget = true;
		this.dynamic = true;
		this.dynamicSize = true;
	}

	/// <summary>
	/// The icon is created hidden; update shows it once the box is done.
	/// </summary>
	public DialogueText(string text, Vector2 position, GameObject prefab){
		this.text = text;
		this.position = position;
		this.icon = GameObject.Instantiate (prefab) as GameObject;
		this.icon.SetActive (false);
	}

	/// <summary>
	/// Called on every update while fading. Only when FadeOut returns 0 or less does it destroy the
	/// box, unload the answer box, destroy the icon and move the manager on.
	/// </summary>
	public void fadeOutBox(){
		float fade = this.currentBox.FadeOut();

		if(fade <= 0){
			GameObject.Destroy (this.currentBox.gameObject);

			if(currentAnswerBox && currentAnswerBox.gameObject){
				currentAnswerBox.Unload();
				currentAnswerBox.gameObject.SetActive(false);
				currentAnswerBox = null;
				currentBox = null;
			}
			if (this.icon != null) {
				GameObject.Destroy (this.icon);
				this.icon = null;
			}
			manager.next (false, false);
		}
	}

	/// <summary>
	/// Returns the advance for one character. '#' gives 0 and a space counts twice its width. '@',
	/// code points 163, 162 and 172 ('£', '¢', '¬') and '|' cancel out to 0. Other characters give
	/// their preferred width, and a space 10 wide yields 20.
	/// </summary>
	float GetLetterWidth(Text textMesh, char ch){
		textMesh.text = ch.ToString();
		float j = 0;
		float w = textMesh.preferredWidth;
		float h = textMesh.preferredHeight;

		if (ch == '#') {
		} else {
			if (ch == ' ') {
				j += w;
			}else if (ch == '@') {
				j -= w;
			}else if (ch == 163) {
				j -= w;
			}else if (ch == 162) {
				j -= w;
			}else if (ch == 172) {
				j -= w;
			}else if (ch == '|') {
				j -= w;
			}

			j += w;
		}

		return j;
	}

	public override void start(){
		if (dynamic) {
			currentBox = GameObject.Instantiate(manager.dynamicPrefab, manager.parentObject.transform) as DialogueBox;
		} else {
			currentBox = GameObject.Instantiate(manager.prefab, manager.parentObject.transform) as DialogueBox;
		}
		currentBox.Init (text, textAlignment, useTMPText);
		currentBox.speaker.SetText (manager.speaker);
		currentBox.voice = manager.dialogueVoice;
		enableArrow(false);

		if (dynamic) {
			RectTransform r = currentBox.gameObject.GetComponent<RectTransform>();
			// The clamps below treat positions as offsets from the centre of this parent canvas.
			RectTransform canvasTransform = r.parent.GetComponent<RectTransform>();
			Vector2 bounds = new Vector2(canvasTransform.rect.width, canvasTransform.rect.height);
			Rect dummyRect = this.rect;
			dummyRect.x = 0;
			dummyRect.y = 0;
			if(this.dynamicSize){
            	DialogueChar2 prefab = currentBox.prefab;
	        	UnityEngine.UI.Text prefabTextMesh = prefab.gameObject.GetComponent<Text>();
				CharacterInfo charInfo = new CharacterInfo();
				// The prefab's own Text serves as a scratch measurer at size 40 and is left at
				// that size with empty text.
				prefabTextMesh.fontSize = 40;
				prefabTextMesh.font.RequestCharactersInTexture (this.text, prefabTextMesh.fontSize);
				// Layout starts with 60 units of padding each way, plus 60 more in height when
				// arrowSpacing is on.
				float posX = 60;
				float saveX = posX;
				float posY = 60;
				if(arrowSpacing){
					posY += 60;
				}
				float maxWidth = posX;
				int iconMode = 0;
				float offset = 0;

				// Each '#' returns x to the start and moves y down by the tallest character of the
				// finished line. '¢' toggles double width and height, and '¬' toggles half width
				// and double height; neither adds width. For "ab#c" with 20x40 characters and
				// arrowSpacing on, x reaches 100 and y goes from 120 to 160 at '#', ending at 200.
				// The box is then max(128, 100 + textPadding) wide and 200 high.
				foreach(char ch in this.text) {
					prefabTextMesh.text = ch.ToString();
					float w = prefabTextMesh.preferredWidth;
					float h = prefabTextMesh.preferredHeight;
					
					if (ch == '#') {
						posX = saveX;
						posY += offset;
						offset = 0;
					} else if (ch == 162) {
						if(iconMode != 1){
							iconMode = 1;
						}else{
							iconMode = 0;
						}
					} else if (ch == 172) {
						if(iconMode != 2){
							iconMode = 2;
						}else{
							iconMode = 0;
						}
					} else {
						w = this.GetLetterWidth(prefabTextMesh, ch);
						h = prefabTextMesh.preferredHeight;

						switch(iconMode){
							case 1:
								w *= 2;
								h *= 2;
								break;
							case 2:
								w *= 0.5f;
								h *= 2;
								break;
						}
						
						offset = Mathf.Max (offset, h);
						posX += w;
					}
					maxWidth = Mathf.Max (maxWidth, posX);
				}
				posY += offset;

				prefabTextMesh.text = string.Empty;
				dummyRect.width = Mathf.Max (textBoxMinSize.x, maxWidth + DialogueManager.textPadding) ;
				dummyRect.height = Mathf.Max (textBoxMinSize.y, posY);

				// A box shorter than the minimum centres its letters vertically: with posY 100,
				// they shift down by 14.
				if(textBoxMinSize.y - posY > 0){
					currentBox.letters.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -(textBoxMinSize.y - posY)/2f);
				}

				if (this.target != null) {
					this.enableTail (true);
					if(displayAbove){
						// Adds half the box height in world units, since the canvas height spans
						// twice orthographicSize. A 200-unit box on a 1080-high canvas with size 5
						// adds about 0.93.
						dk.y += dummyRect.height/(bounds.y/MainScr.MainCameraObj.orthographicSize);
						// Unless overrideOffset is set, the target's CharacterController height
						// (or else its collider height) and tailOffsetY are added as well.
						if(overrideOffset == false){
							if (this.target.GetComponent<CharacterController> ()) {
								dk.y += this.target.GetComponent<CharacterController>().height;
							} else if (this.target.GetComponent<Collider> ()) {
								dk.y += this.target.GetComponent<Collider> ().bounds.size.y;
							}

							dk.y += this.tailOffsetY;
						}
						RectTransform tail = this.currentBox.BoxTail.GetComponent<RectTransform> ();
						// Above the target, the tail hangs from the box's bottom centre; below it,
						// the tail sits at the top centre, flipped vertically.
						tail.anchorMin = new Vector2 (0.5f, 0);
						tail.anchorMax = new Vector2 (0.5f, 0);
						tail.localScale = new Vector3 (1, 1, 1);
					}else{
						dk.y -= dummyRect.height/(bounds.y/MainScr.MainCameraObj.orthographicSize);
						dk.y -= this.tailOffsetY;
						RectTransform tail = this.currentBox.BoxTail.GetComponent<RectTransform> ();
						tail.anchorMin = new Vector2 (0.5f, 1);
						tail.anchorMax = new Vector2 (0.5f, 1);
						tail.localScale = new Vector3 (1, -1, 1);
					}
	                this.currentBox.BoxTail.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
					// The box is placed at the offset target point, converted to canvas units.
					dummyRect.position = WorldSpaceToScreenSpace((Vector2)this.target.transform.position + this.dk);
					this.displayPosition = dummyRect;
				}
			}
			if(!this.dynamicSize){
				this.displayPosition = this.rect;
			}
            Vector2 pos;
            pos = new Vector2();
            // Keeps the whole box, plus dl, inside the canvas: a 400-wide box on a 1920-wide
            // canvas with dl 16 has x clamped to ±744.
            pos.x = Mathf.Clamp(displayPosition.x, (-bounds.x + displayPosition.width) / 2f + dl, (bounds.x - displayPosition.width) / 2f - dl);
            pos.y = Mathf.Clamp(displayPosition.y, (-bounds.y + displayPosition.height) / 2f + dl, (bounds.y - displayPosition.height) / 2f - dl);
            r.anchoredPosition = pos;
            r.sizeDelta = new Vector2(dummyRect.width, dummyRect.height);
        }

        if (this.hideDialogueBox){
			this.currentBox.HideBox();
		}

	}

	/// <summary>
	/// Converts a world point to canvas units relative to the camera. The offset from the camera is
	/// scaled by canvas size over the visible world extent, which is 2×orthographicSize high and
	/// proportionally wide. With size 5 on a 1920x1080 canvas, a point 1 unit above the camera maps
	/// to y 108.
	/// </summary>
	protected Vector2 WorldSpaceToScreenSpace(Vector2 worldSpace){
		RectTransform r = this.currentBox.gameObject.GetComponent<RectTransform>();
		RectTransform canvasTransform = r.parent.GetComponent<RectTransform>();
		Vector2 bounds = new Vector2(canvasTransform.rect.width, canvasTransform.rect.height);
		Vector2 screenPos = new Vector2();
		float orthoHeight = MainScr.MainCameraObj.orthographicSize;
		float orthoWidth = orthoHeight * bounds.x/bounds.y;
		float orthoHeight2 = orthoHeight;
		screenPos.x = worldSpace.x - MainScr.MainCameraObj.transform.position.x;
		screenPos.x = screenPos.x * bounds.x/(orthoWidth*2f);
		screenPos.y = worldSpace.y - MainScr.MainCameraObj.transform.position.y;
		screenPos.y = screenPos.y * bounds.y/(orthoHeight2*2f);
		return screenPos;
	}

	public override void update(){
		if (this.currentBox == null) {
			return;
		}
		if (dynamic) {
			if (this.target != null) {
				UpdatePosition ();
			}
		}

		// Once the box is done, the arrow and icon appear, and Confirm or Cancel starts the fade
		// if the box allows closing.
		if (this.currentBox.done) {
			if(!isArrowEnabled()){
				enableArrow (true);
			}

			//show prompt
			if (this.icon != null) {
				this.icon.SetActive(true);
			}

			if (this.currentBox.canClose && (Controller.isButtonPressed (Controller.Keys.Confirm, true) || Controller.isButtonPressed (Controller.Keys.Cancel, true))) {
				currentBox.isFading = true;
			}

			// canClose is re-armed unless both Confirm and Cancel are held down.
			if(!Controller.isButtonDown(Controller.Keys.Confirm) || !Controller.isButtonDown(Controller.Keys.Cancel)){
				currentBox.canClose = true;
			}
		}

		// fadeOutBox runs on every update until the box finishes fading.
		if (this.currentBox.isFading == true) {
			this.fadeOutBox ();
		}

	}

	public bool isArrowEnabled(){
		if (this.currentBox != null) {
			return currentBox.corner_sign.GetComponent<Image> ().enabled;
		} else {
			return false;
		}
	}

	public void enableArrow(bool b){
		if (this.currentBox != null) {
			currentBox.corner_sign.GetComponent<Image> ().enabled = b;
		}
	}

	public void enableTail(bool b){
		if (this.currentBox != null) {
			if(this.currentBox.BoxTail != null){
				// The tail is hidden with zero alpha rather than disabled, and its colour is reset
				// to white.
				this.currentBox.BoxTail.GetComponent<Image>().color = new Color (1, 1, 1, (b) ? 1 : 0);
			}
		}
	}

	/// <summary>
	/// Recomputed on every update so the box tracks a moving target; unclamped boxes go exactly to
	/// the target point.
	/// </summary>
	protected void UpdatePosition(){
		if (!dynamic || this.target == null) {
			return;
		}
		RectTransform r = this.currentBox.gameObject.GetComponent<RectTransform>();
		RectTransform canvasTransform = r.parent.GetComponent<RectTransform>();
		Vector2 bounds = new Vector2(canvasTransform.rect.width, canvasTransform.rect.height);
		displayPosition.position = WorldSpaceToScreenSpace((Vector2)this.target.transform.position + this.dk);
		if(unclamp){
			r.anchoredPosition = displayPosition.position;
		}else{
            Vector2 pos;
            pos = new Vector2();
            pos.x = Mathf.Clamp(displayPosition.x, (-bounds.x + displayPosition.width) / 2f + dl, (bounds.x - displayPosition.width) / 2f - dl);
            pos.y = Mathf.Clamp(displayPosition.y, (-bounds.y + displayPosition.height) / 2f + dl, (bounds.y - displayPosition.height) / 2f - dl);

            // If clamping moved the box sideways, the tail shifts by the same amount to keep
            // pointing at the target, staying within tailPadding of the box edges; a box narrower
            // than twice tailPadding keeps the tail centred. If a 400-wide box is moved 156 left,
            // its tail sits 156 right of centre, as long as that is within its limits.
            if (displayPosition.x != pos.x)
            {
                float minTail = -displayPosition.width / 2f + DialogueManager.tailPadding;
                float maxTail = displayPosition.width / 2f - DialogueManager.tailPadding;
                float tailPos = Mathf.Clamp(displayPosition.x - pos.x, minTail, maxTail);
                if(minTail > maxTail){
                    tailPos = 0;
                }
				this.currentBox.BoxTail.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (tailPos, 0);
			} else {
				this.currentBox.BoxTail.GetComponent<RectTransform> ().anchoredPosition = new Vector2(0,0);
			}
                r.anchoredPosition = pos;
		}
	}

	public void SetUnclamp(bool uc){
		unclamp = uc;
	}
}
