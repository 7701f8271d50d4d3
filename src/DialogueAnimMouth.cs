/*
 * Triggers the mouth animation on the target's face, then advances the dialogue. The face is
 * reached through a BaseNPCProperties or a FrikkaBehaviour component, and if the target has both,
 * both faces animate.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueAnimMouth : DialogueAction
{
	private GameObject targetObj;
	
	public DialogueAnimMouth(GameObject target)
	{
		this.targetObj = target;
	}
	
	public override void start()
	{
        BaseNPCProperties properties = targetObj.GetComponent<BaseNPCProperties>();
        if (properties != null)
        {
            var face = properties.FaceInstance.GetComponent<FaceAnimation>();
            if (face != null)
            {
                face.AnimMouth();
            }
        }

        if (targetObj.GetComponent<FrikkaBehaviour>() != null)
            targetObj.GetComponent<FrikkaBehaviour>().FaceInstance.GetComponent<FaceAnimation>().AnimMouth();
		this.manager.next(false, false);
	}
}
