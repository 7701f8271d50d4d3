/*
 * Runs a level-up menu as a dialogue step: the normal text box is hidden, and an answer box shows
 * a header with the player's level, ink and stats, letting the player spend ink on one of three
 * stats or leave. start builds the header and options. update drives a small state machine: 0
 * waits for the text box, 1 takes input, 2 means a choice was made, and 3 means the box is fading.
 * onClosed queues the exit action given to the constructor. The header is rebuilt after every move
 * and purchase so its preview follows the highlighted row.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueLevelUpPrompt : DialogueText
{
	/// <summary>
	/// Replaced in start by four localized strings; the count must stay four, because update treats
	/// indices 0 to 2 as stats and 3 as the exit row.
	/// </summary>
	private string[] options = {"Level up P.ATK", "Level up M.ATK", "Level up DEF", "Exit"};
	protected int state, cancelSelect = 1;
	/// <summary>
	/// Seconds of input lockout once the menu accepts input; it counts down in update only while
	/// state is 1 and the box can close.
	/// </summary>
	protected float wait = 0.25f;
	
	private string[] header;
	
	private DialogueAction exitAction;
	
	public DialogueLevelUpPrompt(DialogueAction action)
	{
		this.exitAction = action;
		this.text = string.Empty;
		this.hideDialogueBox = true;
		this.dialogueType = DialogueAction.DialogueType.LevelUp;
	}
	
	public override void start()
	{
		base.start();
		this.currentAnswerBox = manager.pooledAnswerObjects.Instantiate().GetComponent<DialogueBoxAnswer>();
		this.currentAnswerBox.SetDefaults();
		this.UpdateHeaderText();
		this.options = new string[] {MainScr.GetString("sys_dia26"), MainScr.GetString("sys_dia27"), MainScr.GetString("sys_dia28"), MainScr.GetString("ui_back")};
		this.currentAnswerBox.SetText(header, this.options, null, 512, 0, true);
		this.manager.choices = this.options.Length;
		this.manager.select = 0;
		this.currentAnswerBox.SetSelect(this.manager.select);
		this.enableArrow(false);
	}
	
	private void UpdateHeaderText()
	{
		// The highlighted row goes to each LevelUpPreview call, with the exit row turned into -1:
		// select 1 passes 1, and select 3 passes -1. Each stat line uses a fixed index, and both
		// defense lines share 2.
		int selectPreview = this.manager.select;
		if(selectPreview > 2)
		{
			selectPreview = -1;
		}
		this.header = new string[] {string.Format("{0}: {1}", MainScr.GetString("ui_level"), MainScr.LevelUpPreview(Platformer3D.player_level, 4, selectPreview)), string.Format("{0}: {1}{2}", MainScr.GetString("ui_ink"), Platformer3D.player_money, MainScr.GetString("sys_dia24")), string.Format("{0}: {1}{2}", MainScr.GetString("ui_ink_required"), StatCalc.GetXPRequiredForLevelUp(Platformer3D.player_level), MainScr.GetString("sys_dia24")), "<LINE>",
															string.Format("{0}: {1}", MainScr.GetString("sys_dia30"), MainScr.LevelUpPreview(Platformer3D.player_maxhp, 3, selectPreview)), string.Format("{0}: {1}", MainScr.GetString("sys_dia31"), MainScr.LevelUpPreview(Platformer3D.phys_attack, 0, selectPreview)), string.Format("{0}: {1}", MainScr.GetString("sys_dia32"), MainScr.LevelUpPreview(Platformer3D.mag_attack, 1, selectPreview)), string.Format("{0}: {1}", MainScr.GetString("sys_dia33"), MainScr.LevelUpPreview(Platformer3D.phys_defense, 2, selectPreview)), string.Format("{0}: {1}", MainScr.GetString("sys_dia34"), MainScr.LevelUpPreview(Platformer3D.mag_defense, 2, selectPreview)), "<LINE>"};
	}
	
	private string GetLevelUpString()
	{
		string levelUpString = string.Format("{0} [{1}: {2}ml]", MainScr.GetString("prompt_10"), MainScr.GetString("ui_ink_required"), StatCalc.GetXPRequiredForLevelUp(Platformer3D.player_level));
		return levelUpString;
	}
	
	/// <summary>
	/// Queues the exit action from the constructor once the box has closed.
	/// </summary>
	public override void onClosed()
	{
		this.manager.insert(this.exitAction);
	}
	
	public override void update()
	{
		if(this.currentBox == null)
		{
			return;
		}
		if(this.currentBox.done)
		{
			if(this.icon)
			{
				this.icon.SetActive(true);
			}
			// On the first frame after the text box finishes, this shows the answer box and the
			// menu button prompt and starts taking input.
			if(this.state == 0)
			{
				this.currentAnswerBox.Show();
				this.state = 1;
				this.manager.menuButtonPrompt.Show();
			}
			if(this.currentBox.canClose && this.state == 1)
			{
				if(this.wait <= 0)
				{
					if(Controller.isButtonPressed(Controller.Keys.Confirm, false))
					{
						if(this.manager.select >= 0 && this.manager.select < 3)
						{
							// A purchase needs the level below the cap and ink of at least
							// player_maxxp. At the cap nothing happens, while too little ink plays
							// the denied sound.
							if(Platformer3D.player_level < Platformer3D.player_maxlevel)
							{
								if(Platformer3D.player_money >= Platformer3D.player_maxxp)
								{
									switch(this.manager.select)
									{
										case 0:
											MainScr.LevelUp(0);
											break;
										case 1:
											MainScr.LevelUp(1);
											break;
										case 2:
											MainScr.LevelUp(2);
											break;
									}
									// Rebuild the header so the raised values show at once.
									this.UpdateHeaderText();
									this.currentAnswerBox.UpdateHeaderText(header);
									if(this.manager.select > 2)
									{
										this.currentAnswerBox.PlaySFX(1);
									}
								}
								else
								{
									MainScr.audioHandler.Play(MainScr.GetSFX("sndDenied"), AudioHandler.AudioType.SFX);
								}
							}
						}
						else if(this.manager.select == 3)
						{
							this.currentBox.isFading = true;
							this.currentAnswerBox.PlaySFX(1);
							state = 2;
						}
					}
					else if(Controller.isButtonPressed(Controller.Keys.Cancel, false))
					{
						// Cancel closes the menu the same way as the exit row, but leaves select
						// at 1.
						this.manager.select = 1;
						this.currentAnswerBox.SetSelect(this.manager.select);
						this.currentBox.isFading = true;
						this.currentAnswerBox.PlaySFX(1);
						state = 2;
					}
					else if(Controller.isButtonPressed(Controller.Keys.Down, false) || Controller.isButtonPressed(Controller.Keys.LDown, false))
					{
						// Selection wraps: with four options, Down from 3 goes to 0, and Up from 0
						// goes to 3.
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
						this.UpdateHeaderText();
						this.currentAnswerBox.UpdateHeaderText(header);
					}
					else if(Controller.isButtonPressed(Controller.Keys.Up, false) || Controller.isButtonPressed(Controller.Keys.LUp, false))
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
						this.UpdateHeaderText();
						this.currentAnswerBox.UpdateHeaderText(header);
					}
				}
				this.wait = Mathf.Max(0.0f, this.wait - Time.deltaTime);
			}
			// canClose turns on once Confirm and Cancel are not both held.
			if(!Controller.isButtonDown(Controller.Keys.Confirm) || !Controller.isButtonDown(Controller.Keys.Cancel))
			{
				this.currentBox.canClose = true;
			}
		}
		// While fading, the button prompt is hidden once as state goes from 2 to 3, and the answer
		// box hide and box fade run every frame.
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
}
