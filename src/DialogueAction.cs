/*
 * Base for dialogue steps: a DialogueManager reference, a type, a close flag, and empty start,
 * update and onClosed hooks.
 */
using UnityEngine;

public class DialogueAction {

    public enum DialogueType { Generic, Shop, LevelUp }
    public DialogueType dialogueType = DialogueType.Generic;

	public DialogueManager manager;
	public bool canClose = true;

	public virtual void start(){}
	public virtual void update(){}
	public virtual void onClosed(){}

}
