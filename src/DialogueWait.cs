/*
 * Holds the dialogue for a count of frames at 60 per second, so 60 is one second, and sets the
 * global cutscene flag on start.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueWait : DialogueAction
{
	private float wait;
	private bool cutscene = true;
	
	public DialogueWait(int time)
	{
		this.wait = time;
		this.cutscene = true;
	}
	
	public DialogueWait(int time, bool cs)
	{
		this.wait = time;
		this.cutscene = cs;
	}
	
	public override void start()
	{
		MainScr.sys_cutscene = (this.cutscene) ? 1 : 0;
	}
	
	/// <summary>
	/// start does not advance; update calls next once wait hits exactly 0, which MoveTowards
	/// reaches.
	/// </summary>
	public override void update()
	{
		this.wait = Mathf.MoveTowards(this.wait, 0.0f, Time.deltaTime * 60.0f);
		if(this.wait == 0.0f)
		{
			this.manager.next(this.cutscene, false);
		}
	}
}
