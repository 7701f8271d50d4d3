/*
 * Shows a multiple-choice prompt: a text line plus an answer box of options, where each option
 * owns a list of dialogue actions that run only if that option is chosen. Constructors create one
 * empty list per option and callers fill them with push. start sizes and places the answer box and
 * its tail. update drives states 0 (waiting for text), 1 (input), 2 (chosen) and 3 (fading), with
 * hold-to-repeat scrolling. onClosed then queues the actions of manager.select.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DialogueQuestion : DialogueText
{
	protected string[] options;
	/// <summary>
	/// cancelSelect is the option that Cancel picks; -1, or any index outside the options, makes
	/// Cancel do nothing.
	/// </summary>
	protected int state, cancelSelect = -1;
	protected float wait = 0.25f;
	
	protected List<DialogueAction>[] actions;
	
	private Rect promptRect;
	
	/// <summary>
	/// 0 leaves the answer box where it is; 1 and 3 place it above the player and 2 and 4 below,
	/// and only 1 and 2 colour, anchor and orient the tail.
	/// </summary>
	private int dynamicPrompt;
	
	private int promptType;
	
	/// <summary>
	/// World-unit offsets added in start: tailOffsetY makes room for the tail, and
	/// playerHeightOffset clears the player when the box is placed above.
	/// </summary>
	private float tailOffsetY = 0.5f;
	private float playerHeightOffset = 1.9f;
	
	/// <summary>
	/// select_hold is how long Down (positive) or Up (negative) has been held, in seconds. At
	/// hold_delay the selection steps and the timer jumps back to hold_reset, so repeats come every
	/// 0.05 s.
	/// </summary>
	private float select_hold = 0.0f;
	private float hold_delay = 0.4f;
	private float hold_reset = 0.35f;
	
	private bool showButtonPrompt;
	
	public DialogueQuestion()
	{
		
	}
	
	public DialogueQuestion(string text, string[] o, int c=-1) : base(text)
	{
		this.options = o;
		this.actions = new List<DialogueAction>[o.Length];
		for(int i = 0; i < o.Length; i++)
		{
			this.actions[i] = new List<DialogueAction>();
		}
		// An empty text hides the dialogue box so only the options show; only this constructor
		// does this.
		if (text == string.Empty)
		{
			this.hideDialogueBox = true;
		}
		this.cancelSelect = c;
	}
	
	public DialogueQuestion(string text, Vector2 position, string[] o, int c=-1) : base(text, position)
	{
		this.options = o;
		this.actions = new List<DialogueAction>[o.Length];
		for(int i = 0; i < o.Length; i++)
		{
			this.actions[i] = new List<DialogueAction>();
		}
		this.cancelSelect = c;
	}
	
	/// <summary>
	/// In this target-anchored form, cancelSelect stays -1, so Cancel is ignored unless the
	/// overloads below set it.
	/// </summary>
	public DialogueQuestion(string text, string[] o, GameObject target, int promptPosition=0, bool displayAbove=true, bool overrideOffset=false) : base(text, target, displayAbove, overrideOffset)
	{
		this.arrowSpacing = false;
		this.options = o;
		this.actions = new List<DialogueAction>[o.Length];
		this.dynamicPrompt = promptPosition;
		for(int i = 0; i < o.Length; i++)
		{
			this.actions[i] = new List<DialogueAction>();
		}
	}
	
		public DialogueQuestion(string text, string[] o, GameObject target, Vector2 displayOffset, int promptPosition=0, bool displayAbove=true, bool overrideOffset=false) : base(text, target, displayOffset, displayAbove, overrideOffset)
		{
			this.arrowSpacing = false;
			this.options = o;
			this.actions = new List<DialogueAction>[o.Length];
			this.dynamicPrompt = promptPosition;
			for(int i = 0; i < o.Length; i++)
			{
				this.actions[i] = new List<DialogueAction>();
			}
		}
	
	public DialogueQuestion(string text, string[] o, int c, GameObject target, int promptPosition=0, bool displayAbove=true, bool overrideOffset=false) : this(text, o, target, promptPosition, displayAbove, overrideOffset)
	{
		this.cancelSelect = c;
	}
	
	public DialogueQuestion(string text, string[] o, int c, GameObject target, Vector2 displayOffset, int promptPosition=0, bool displayAbove=true, bool overrideOffset=false) : this(text, o, target, displayOffset, promptPosition, displayAbove, overrideOffset)
	{
		this.cancelSelect = c;
	}
	
	public void ShowButtonPrompt()
	{
		this.showButtonPrompt = true;
	}
	
	public override void start()
	{
		base.start();
		this.currentAnswerBox = manager.pooledAnswerObjects.Instantiate().GetComponent<DialogueBoxAnswer>();
		this.currentAnswerBox.SetDefaults();
		this.currentAnswerBox.SetAnswers(this.options);
		
		RectTransform rectTransform = this.currentAnswerBox.gameObject.GetComponent<RectTransform>();
		RectTransform rectParent = rectTransform.parent.GetComponent<RectTransform>();
		Vector2 parentSize = new Vector2(rectParent.rect.width, rectParent.rect.height);
		
		Rect sizeRect = new Rect();
		sizeRect.size = rectTransform.sizeDelta;
		
		if(this.dynamicPrompt == 1 || this.dynamicPrompt == 3)	// ABOVE OR BELOW
		{	
			// Adds the box height scaled by orthographicSize over the parent height, plus the
			// player height. For example, a 100 px box in a 1000 px parent with size 5 gives 0.5
			// units.
			this.promptDisplayOffset.y += (sizeRect.height / (parentSize.y / MainScr.MainCameraObj.orthographicSize));
			this.promptDisplayOffset.y += this.playerHeightOffset;
			
			if(this.dynamicPrompt == 1)	// ABOVE
			{
				this.currentAnswerBox.BoxTail.GetComponent<Image>().color = new Color(1, 1, 1, 1);
				this.currentAnswerBox.BoxTail.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.0f);
				this.currentAnswerBox.BoxTail.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.0f);
				this.currentAnswerBox.BoxTail.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
				this.promptDisplayOffset.y += this.tailOffsetY;
			}
		}
		else if(this.dynamicPrompt == 2 || this.dynamicPrompt == 4)
		{
			// Below the player, the offset drops by the same scaled height plus tailOffsetY; mode
			// 2 drops one more tailOffsetY and flips the tail.
			this.promptDisplayOffset.y += -(sizeRect.height / (parentSize.y / MainScr.MainCameraObj.orthographicSize)) - this.tailOffsetY;
			
			if(this.dynamicPrompt == 2)
			{
				this.currentAnswerBox.BoxTail.GetComponent<Image>().color = new Color(1, 1, 1, 1);
				this.currentAnswerBox.BoxTail.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1.0f);
				this.currentAnswerBox.BoxTail.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1.0f);
				this.currentAnswerBox.BoxTail.GetComponent<RectTransform>().localScale = new Vector3(1, -1, 1);
				this.promptDisplayOffset.y -= this.tailOffsetY;
			}
		}
		
		this.UpdateAnswerBoxPosition();
		this.manager.choices = this.options.Length;
		this.manager.select = 0;
		this.currentAnswerBox.SetSelect(this.manager.select);
		this.enableArrow(false);
	}
	
	public override void update()
	{
		if(this.currentBox == null)
		{
			return;
		}
		// A dynamic box with a live target is re-placed every frame, the text box first and the
		// answer box after.
		if(this.dynamic && this.target != null)
		{
			this.UpdatePosition();
			this.UpdateAnswerBoxPosition();
		}
		if(this.currentBox.done)
		{
			if(this.icon)
			{
				this.icon.SetActive(true);
			}
			if(this.state == 0)
			{
				this.currentAnswerBox.Show();
				this.state = 1;
				// The button prompt appears only if ShowButtonPrompt was called before the text
				// finished.
				if(this.showButtonPrompt)
				{
					this.manager.menuButtonPrompt.Show();
				}
			}
			if(this.currentBox.canClose && this.state == 1)
			{
				if(this.wait <= 0)
				{
					if(Controller.isButtonPressed(Controller.Keys.Confirm, false))
					{
						this.currentBox.isFading = true;
						this.currentAnswerBox.PlaySFX(1);
						this.state = 2;
					}
					else if(Controller.isButtonPressed(Controller.Keys.Cancel, false))
					{
						if(this.cancelSelect >= 0 && this.cancelSelect < this.options.Length)
						{	
							this.manager.select = this.cancelSelect;
							this.currentAnswerBox.SetSelect(this.manager.select);
							this.currentBox.isFading = true;
							this.currentAnswerBox.PlaySFX(1);
							state = 2;
						}
					}
					else if(Controller.isButtonPressed(Controller.Keys.Down, false) || Controller.isButtonPressed(Controller.Keys.LDown, false) || (select_hold >= hold_delay && this.manager.select < this.options.Length - 1))
					{
						// Pressing Down wraps from the last option to 0, but a held repeat fires
						// only below the last option, so holding never wraps.
						if(this.manager.select >= this.options.Length - 1)
						{
							this.manager.select = 0;
						}
						else
						{
							this.manager.select++;
						}
						this.currentAnswerBox.SetSelect(this.manager.select);
						this.currentAnswerBox.PlaySFX(5);
					}
					else if(Controller.isButtonPressed(Controller.Keys.Up, false) || Controller.isButtonPressed(Controller.Keys.LUp, false) || (select_hold <= -hold_delay && this.manager.select > 0))
					{
						if(this.manager.select <= 0)
						{
							this.manager.select = this.options.Length - 1;
						}
						else
						{
							this.manager.select--;
						}
						this.currentAnswerBox.SetSelect(this.manager.select);
						this.currentAnswerBox.PlaySFX(5);
					}

					// A release of every direction resets the timer to 0. Otherwise Down counts up
					// and Up counts down, a change of direction restarts from 0, and after a
					// repeat the timer snaps to plus or minus hold_reset. Holding Down gives 0.4 s
					// to the first repeat, then one every 0.05 s.
					if(!(Controller.isButtonDownUpdate(Controller.Keys.Down) || Controller.isButtonDownUpdate(Controller.Keys.Up) || Controller.isButtonDownUpdate(Controller.Keys.LDown) || Controller.isButtonDownUpdate(Controller.Keys.LUp)))
					{
						select_hold = 0.0f;
					}
					else
					{
						if(Controller.isButtonDownUpdate(Controller.Keys.Down) || Controller.isButtonDownUpdate(Controller.Keys.LDown))
						{
							if(select_hold >= hold_delay)
							{
								select_hold = hold_reset;
							}
							else if(select_hold < 0.0f)
							{
								select_hold = 0.0f;
							}
							else
							{
								select_hold += Time.deltaTime;
							}
						}
						if(Controller.isButtonDownUpdate(Controller.Keys.Up) || Controller.isButtonDownUpdate(Controller.Keys.LUp))
						{
							if(select_hold <= -hold_delay)
							{
								select_hold = -hold_reset;
							}
							else if(select_hold > 0.0f)
							{
								select_hold = 0.0f;
							}
							else
							{
								select_hold -= Time.deltaTime;
							}
						}
					}
				}
				this.wait = Mathf.Max(0.0f, this.wait - Time.deltaTime);
			}
			if(!Controller.isButtonDown(Controller.Keys.Confirm) || !Controller.isButtonDown(Controller.Keys.Cancel))
			{
				this.currentBox.canClose = true;
			}
		}
		// The button prompt is hidden once as state goes from 2 to 3; after that, the answer box
		// is hidden and the box faded each frame.
		if(this.currentBox.isFading)
		{
			if(this.state == 2)
			{
				this.manager.menuButtonPrompt.Hide();
				this.state = 3;
			}
			this.currentAnswerBox.Hide();
			this.fadeOutBox();
		}
	}
	
	/// <summary>
	/// Places the answer box at the player's position plus promptDisplayOffset, not at the
	/// question's own target; mode 0 leaves it untouched.
	/// </summary>
	protected void UpdateAnswerBoxPosition()
	{
		if(dynamicPrompt == 0)
		{
			return;
		}
		
		GameObject target = MainScr.PlayerObj;
		RectTransform rectTransform = this.currentAnswerBox.gameObject.GetComponent<RectTransform>();
		RectTransform rectParent = rectTransform.parent.GetComponent<RectTransform>();
		Vector2 parentSize = new Vector2(rectParent.rect.width, rectParent.rect.height);
		
		this.promptDisplayPosition.size = rectTransform.sizeDelta;
		this.promptDisplayPosition.position = this.WorldSpaceToScreenSpace((Vector2)target.transform.position + this.promptDisplayOffset);
		
		// With unclamp set, the box centre goes exactly there, even off-screen, and the tail is
		// left as it is.
		if(this.unclamp)
		{
			rectTransform.anchoredPosition = this.promptDisplayPosition.position;	// The Box's Center
			return;
		}
		
		// Clamps the centre so the whole box stays inside the parent with a margin of dl. A 1920
		// px parent, a 400 px box and dl 16 allow x from -744 to 744.
		Vector2 clampedDisplayRect = new Vector2();
		clampedDisplayRect.x = Mathf.Clamp(this.promptDisplayPosition.x, (-parentSize.x + this.promptDisplayPosition.width)/2.0f + this.dl, (parentSize.x - this.promptDisplayPosition.width)/2.0f - this.dl);
		clampedDisplayRect.y = Mathf.Clamp(this.promptDisplayPosition.y, (-parentSize.y + this.promptDisplayPosition.height)/2.0f + this.dl, (parentSize.y - this.promptDisplayPosition.height)/2.0f - this.dl);
		
		// When clamping moved the box, the tail shifts by the distance moved so it stays over the
		// intended spot, kept tailPadding inside each edge: wanted 900, clamped to 744, tail at
		// 156. A box narrower than twice tailPadding centres the tail.
		if(this.promptDisplayPosition.x != clampedDisplayRect.x)
		{
			float clampLow = -this.promptDisplayPosition.width/2.0f + DialogueManager.tailPadding;
			float clampHigh = this.promptDisplayPosition.width/2.0f - DialogueManager.tailPadding;
			float tailPosition = Mathf.Clamp(this.promptDisplayPosition.x - clampedDisplayRect.x, clampLow, clampHigh);
			if(clampLow > clampHigh)
			{
				tailPosition = 0.0f;
			}
			this.currentAnswerBox.BoxTail.GetComponent<RectTransform>().anchoredPosition = new Vector2(tailPosition, 0);
		}
		else
		{
			this.currentAnswerBox.BoxTail.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
		}
		
		rectTransform.anchoredPosition = clampedDisplayRect;	// The Box's Center
	}
	
	/// <summary>
	/// Appends to option o's list; o must be a valid option index, or the array access throws.
	/// </summary>
	public void push(int o, DialogueAction action)
	{
		actions[o].Add(action);
	}
	
	/// <summary>
	/// Queues only the chosen option's list, last action first; a select at or past the number of
	/// lists queues nothing.
	/// </summary>
	public override void onClosed()
	{
		int option = this.manager.select;
		if(this.actions.Length > option)
		{
			for(int i = this.actions[option].Count - 1; i >= 0; i--)
			{
				this.manager.insert(this.actions[option][i]);
			}
		}
	}
}
