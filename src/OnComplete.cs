/// <summary>
/// Called once when a TweenComponent reaches its last step.
/// </summary>
public delegate void OnComplete();
