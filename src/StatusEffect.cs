/// <summary>
/// A status effect on the player. In Platformer3D.status_effects, duration is the time left in
/// seconds and a tick happens each time timer passes active (the tick interval). In
/// status_thresholds, duration is the build-up and active the time it is held after contact.
/// </summary>
public class StatusEffect
{
    public StatusEffectType type;
    public float duration;
    public float timer;
    public float active = 1f;

    public StatusEffect(StatusEffectType t, float d)
    {
        type = t;
        duration = d;
    }
}
