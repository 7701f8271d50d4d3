using UnityEngine;

public class PlaytimeCounter: TimeScaleIndependentUpdate
{

    /// <summary>
    /// Static, so every instance adds to one total. Two instances would count time twice.
    /// </summary>
    public static float playtime = 0f;

    protected override void Update()
    {
        base.Update();

        // for now, this should never be 0s. Some time should always pass, and thus only accumulate, every frame.
        playtime += deltaTime;
    }
}
