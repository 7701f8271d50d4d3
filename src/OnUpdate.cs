/// <summary>
/// Called by a TweenComponent every step with the eased value and the step count reached.
/// </summary>
public delegate void OnUpdate(float value, float step);
