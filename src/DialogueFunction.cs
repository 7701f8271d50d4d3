/*
 * Runs a callback as one step of a dialogue queue. Each constructor stores one delegate with its
 * int or float arguments, and start calls it with those values. It then hands control straight
 * back to the manager, so the next queued step begins inside the same call.
 */
using UnityEngine;
using System;

//INVOKE================================================================
public class DialogueFunction : DialogueAction
{
    private Action action;
    private Action<int> actionInt1;
    private Action<float> actionFloat1;
    private Action<float, float> actionFloat2;
    private Action<float, float, float> actionFloat3;
    private float[] argFloat = new float[3];
    private int[] argInt = new int[3];

    public DialogueFunction(Action a)
    {
        this.action = a;
    }

    public DialogueFunction(Action<int> a, int v0)
    {
        this.actionInt1 = a;
        this.argInt[0] = v0;
    }

    public DialogueFunction(Action<float> a, float v0)
    {
        this.actionFloat1 = a;
        this.argFloat[0] = v0;
    }

    public DialogueFunction(Action<float, float> a, float v0, float v1)
    {
        this.actionFloat2 = a;
        this.argFloat[0] = v0;
        this.argFloat[1] = v1;
    }

    public DialogueFunction(Action<float, float, float> a, float v0, float v1, float v2)
    {
        this.actionFloat3 = a;
        this.argFloat[0] = v0;
        this.argFloat[1] = v1;
        this.argFloat[2] = v2;
    }

    /// <summary>
    /// Each constructor sets only one delegate, so at most one branch runs. The arguments are the
    /// values fixed at construction, not values read at call time.
    /// </summary>
    public override void start() {
        if (action != null) action();
        else if (actionInt1 != null) actionInt1(argInt[0]);
        else if (actionFloat1 != null) actionFloat1(argFloat[0]);
        else if (actionFloat2 != null) actionFloat2(argFloat[0], argFloat[1]);
        else if (actionFloat3 != null) actionFloat3(argFloat[0], argFloat[1], argFloat[2]);
        manager.next();
    }
}
