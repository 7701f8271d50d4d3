using UnityEngine;

/// <summary>
/// Base of the menus: deltaTime is the real time since the last frame, so they keep moving while
/// Time.timeScale is 0 (paused).
/// </summary>
public class TimeScaleIndependentUpdate : MonoBehaviour
{
    public float deltaTime { get { return Time.unscaledDeltaTime; } }

    protected virtual void Awake()
    {
    }

    protected virtual void Update()
    {
    }
}
