/*
 * Links this trigger to its Ladder and sets its prompt key.
 */
using UnityEngine;

public class LadderTrigger : BaseNPC
{
    public Ladder ladder;

    void Awake()
    {
        // Checks this object first, then its parents; null if none is found.
        ladder = GetComponentInParent<Ladder>();
        promptString = "prompt_05";
    }

    public override void OnTalk()
    {
    }

    void Update()
    {
    }

    private void OnTriggerStay(Collider other)
    {
    }
}
