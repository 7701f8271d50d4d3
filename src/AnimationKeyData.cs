/// <summary>
/// One key of a movement curve: a frame number and a position.
/// </summary>
public class AnimationKeyData
{
    public float time;

    public float pos;

    public AnimationKeyData(float t, float p)
    {
        time = t;
        pos = p;
    }
}
