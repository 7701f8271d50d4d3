/*
 * Maps a progress value or an elapsed time onto a value between a start and an end, using one
 * static curve per easing shape. Each camel-case family other than Linear comes in Out, In, InOut
 * and OutIn forms, and all OutIn forms share one helper that runs the Out curve over the first
 * half of the change and the In curve over the second. The curves are static and keep no state.
 * The constructor only copies its arguments onto a freshly made component, so the Tween object
 * itself holds nothing once it returns.
 */
using UnityEngine;

/// <summary>
/// Easing functions and a one-shot tween. The lowercase curves take (start, end, progress 0..1);
/// the camel-case ones take (time, start, change, duration). `new Tween(...)` starts a
/// TweenComponent on its own object, which calls onUpdate each step and onComplete at the end.
/// </summary>
public class Tween
{
    public Tween(string ease, float start, float end, int steps, float alpha, float beta, OnUpdate onUpdate, OnComplete onComplete)
    {
        // Every tween creates its own new scene object named Tween to carry the component.
        TweenComponent t = new GameObject("Tween").AddComponent<TweenComponent>();
        t.ease = ease;
        t.start = start;
        t.end = end;
        t.steps = steps;
        t.alpha = alpha;
        t.beta = beta;
        t.onUpdate = onUpdate;
        // A null completion callback becomes an empty delegate, so onComplete is never null on the
        // component.
        t.onComplete = onComplete ?? delegate { };
    }

    public static float linear(float a, float b, float c)
    {
        // Plain interpolation. For example, a 0, b 10 and c 0.25 give 2.5.
        return a + (b - a) * c;
    }

    public static float quadratic(float a, float b, float c)
    {
        return a + (b - a) * c * c;
    }

    public static float squareroot(float a, float b, float c)
    {
        // Negative progress is clamped to 0 first, because the square root of a negative number
        // would give NaN.
        return a + (b - a) * Mathf.Sqrt(Mathf.Max(0f, c));
    }

    public static float cubic(float a, float b, float c)
    {
        return a + (b - a) * c * c * c;
    }

    public static float cuberoot(float a, float b, float c)
    {
        // The sign is split off because Pow of a negative base with a fractional exponent gives
        // NaN. For example, c -0.125 gives a - 0.5 * (b - a).
        return a + (b - a) * Mathf.Sign(c) * Mathf.Pow(Mathf.Abs(c), 1f / 3f);
    }

    /// <summary>
    /// Exponential curve of rate alpha (positive starts slow, negative starts fast); 0 is linear.
    /// </summary>
    public static float exponential(float a, float b, float c, float alpha)
    {
        // Near zero the formula below becomes 0 / 0, so the linear curve stands in for it.
        if (Mathf.Abs(alpha) < 0.0001f) return linear(a, b, c);
        // Normalised so that c 0 gives a and c 1 gives b. For example, with alpha 2 and c 0.5 the
        // factor is (e - 1) / (e² - 1), about 0.27.
        return a + (b - a) * (Mathf.Exp(alpha * c) - 1f) / (Mathf.Exp(alpha) - 1f);
    }

    /// <summary>
    /// Settles on b from a with decay rate alpha (negative) while swinging beta times around it.
    /// </summary>
    public static float elastic(float a, float b, float c, float alpha, float beta)
    {
        // At c 0 both factors are 1, so the curve starts exactly at a. The gap to b then shrinks
        // by exp(alpha * c); with alpha -5 it is about 0.7% of the gap left at c 1.
        return b + (a - b) * Mathf.Exp(alpha * c) * Mathf.Cos(2f * Mathf.PI * beta * c);
    }

    /// <summary>
    /// a + (b - a) * sin(c * alpha * pi/2): with alpha 1 it eases out onto b, with more it swings.
    /// </summary>
    public static float sin(float a, float b, float c, float alpha)
    {
        return a + (b - a) * Mathf.Sin(c * alpha * Mathf.PI * 0.5f);
    }

    public static float cos(float a, float b, float c, float alpha)
    {
        // With alpha 1 this starts slow and reaches b at c 1, mirroring sin, which starts fast.
        return a + (b - a) * (1f - Mathf.Cos(c * alpha * Mathf.PI * 0.5f));
    }

    /// <summary>
    /// This shape matches the camel-case curves, so OutIn can take them as method groups.
    /// </summary>
    delegate float Ease(float t, float b, float c, float d);

    static float OutIn(Ease outEase, Ease inEase, float t, float b, float c, float d)
    {
        // Time is doubled so each half sweeps the whole curve over d while covering only half the
        // change, c / 2.
        if (t < d / 2f) return outEase(t * 2f, b, c / 2f, d);
        // The second half restarts its time at 0 and begins from the midpoint b + c / 2.
        return inEase(t * 2f - d, b + c / 2f, c / 2f, d);
    }

    public static float Linear(float t, float b, float c, float d)
    {
        return c * t / d + b;
    }

    public static float ExpoEaseOut(float t, float b, float c, float d)
    {
        // Without this case, t == d would stop at 2^-10 short of the end, about 0.1% of c.
        return t == d ? b + c : c * (-Mathf.Pow(2f, -10f * t / d) + 1f) + b;
    }

    public static float ExpoEaseIn(float t, float b, float c, float d)
    {
        // Without this case, t 0 would return b plus c * 2^-10 instead of exactly b.
        return t == 0f ? b : c * Mathf.Pow(2f, 10f * (t / d - 1f)) + b;
    }

    public static float ExpoEaseInOut(float t, float b, float c, float d)
    {
        if (t == 0f) return b;
        if (t == d) return b + c;
        // Time is rescaled to half-durations, so 0..1 is the first half and 1..2 the second.
        t /= d / 2f;
        if (t < 1f) return c / 2f * Mathf.Pow(2f, 10f * (t - 1f)) + b;
        return c / 2f * (-Mathf.Pow(2f, -10f * (t - 1f)) + 2f) + b;
    }

    public static float ExpoEaseOutIn(float t, float b, float c, float d)
    {
        return OutIn(ExpoEaseOut, ExpoEaseIn, t, b, c, d);
    }

    public static float CircEaseOut(float t, float b, float c, float d)
    {
        t = t / d - 1f;
        // The Max guards the square root against NaN when t runs past d or below 0.
        return c * Mathf.Sqrt(Mathf.Max(0f, 1f - t * t)) + b;
    }

    public static float CircEaseIn(float t, float b, float c, float d)
    {
        t /= d;
        return -c * (Mathf.Sqrt(Mathf.Max(0f, 1f - t * t)) - 1f) + b;
    }

    public static float CircEaseInOut(float t, float b, float c, float d)
    {
        t /= d / 2f;
        if (t < 1f) return -c / 2f * (Mathf.Sqrt(Mathf.Max(0f, 1f - t * t)) - 1f) + b;
        t -= 2f;
        return c / 2f * (Mathf.Sqrt(Mathf.Max(0f, 1f - t * t)) + 1f) + b;
    }

    public static float CircEaseOutIn(float t, float b, float c, float d)
    {
        return OutIn(CircEaseOut, CircEaseIn, t, b, c, d);
    }

    public static float QuadEaseOut(float t, float b, float c, float d)
    {
        t /= d;
        // This equals c * (2t - t²), which reaches c at t 1 with zero slope there.
        return -c * t * (t - 2f) + b;
    }

    public static float QuadEaseIn(float t, float b, float c, float d)
    {
        t /= d;
        return c * t * t + b;
    }

    public static float QuadEaseInOut(float t, float b, float c, float d)
    {
        t /= d / 2f;
        if (t < 1f) return c / 2f * t * t + b;
        t -= 1f;
        // At the end, t is 1 after the subtraction, so the product is -1 and the result is b + c.
        return -c / 2f * (t * (t - 2f) - 1f) + b;
    }

    public static float QuadEaseOutIn(float t, float b, float c, float d)
    {
        return OutIn(QuadEaseOut, QuadEaseIn, t, b, c, d);
    }

    public static float SineEaseOut(float t, float b, float c, float d)
    {
        return c * Mathf.Sin(t / d * Mathf.PI / 2f) + b;
    }

    public static float SineEaseIn(float t, float b, float c, float d)
    {
        return -c * Mathf.Cos(t / d * Mathf.PI / 2f) + c + b;
    }

    public static float SineEaseInOut(float t, float b, float c, float d)
    {
        return -c / 2f * (Mathf.Cos(Mathf.PI * t / d) - 1f) + b;
    }

    public static float SineEaseOutIn(float t, float b, float c, float d)
    {
        return OutIn(SineEaseOut, SineEaseIn, t, b, c, d);
    }

    public static float CubicEaseOut(float t, float b, float c, float d)
    {
        t = t / d - 1f;
        return c * (t * t * t + 1f) + b;
    }

    public static float CubicEaseIn(float t, float b, float c, float d)
    {
        t /= d;
        return c * t * t * t + b;
    }

    public static float CubicEaseInOut(float t, float b, float c, float d)
    {
        t /= d / 2f;
        if (t < 1f) return c / 2f * t * t * t + b;
        t -= 2f;
        return c / 2f * (t * t * t + 2f) + b;
    }

    public static float CubicEaseOutIn(float t, float b, float c, float d)
    {
        return OutIn(CubicEaseOut, CubicEaseIn, t, b, c, d);
    }

    public static float QuartEaseOut(float t, float b, float c, float d)
    {
        t = t / d - 1f;
        return -c * (t * t * t * t - 1f) + b;
    }

    public static float QuartEaseIn(float t, float b, float c, float d)
    {
        t /= d;
        return c * t * t * t * t + b;
    }

    public static float QuartEaseInOut(float t, float b, float c, float d)
    {
        t /= d / 2f;
        if (t < 1f) return c / 2f * t * t * t * t + b;
        t -= 2f;
        return -c / 2f * (t * t * t * t - 2f) + b;
    }

    public static float QuartEaseOutIn(float t, float b, float c, float d)
    {
        return OutIn(QuartEaseOut, QuartEaseIn, t, b, c, d);
    }

    public static float QuintEaseOut(float t, float b, float c, float d)
    {
        t = t / d - 1f;
        return c * (t * t * t * t * t + 1f) + b;
    }

    public static float QuintEaseIn(float t, float b, float c, float d)
    {
        t /= d;
        return c * t * t * t * t * t + b;
    }

    public static float QuintEaseInOut(float t, float b, float c, float d)
    {
        t /= d / 2f;
        if (t < 1f) return c / 2f * t * t * t * t * t + b;
        t -= 2f;
        return c / 2f * (t * t * t * t * t + 2f) + b;
    }

    public static float QuintEaseOutIn(float t, float b, float c, float d)
    {
        return OutIn(QuintEaseOut, QuintEaseIn, t, b, c, d);
    }

    // Elastic curves swing with period 0.3 of the duration (0.45 for InOut).
    public static float ElasticEaseOut(float t, float b, float c, float d)
    {
        t /= d;
        if (t >= 1f) return b + c;
        // p is the swing period and s a quarter of it. At t 0 the sine is sin(-π/2) = -1, which
        // cancels the added c, so the curve starts at b.
        float p = d * 0.3f, s = p / 4f;
        return c * Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * d - s) * (2f * Mathf.PI) / p) + c + b;
    }

    public static float ElasticEaseIn(float t, float b, float c, float d)
    {
        t /= d;
        // Past the end the curve returns the exact target, not another swing.
        if (t >= 1f) return b + c;
        float p = d * 0.3f, s = p / 4f;
        t -= 1f;
        return -(c * Mathf.Pow(2f, 10f * t) * Mathf.Sin((t * d - s) * (2f * Mathf.PI) / p)) + b;
    }

    public static float ElasticEaseInOut(float t, float b, float c, float d)
    {
        t /= d / 2f;
        if (t >= 2f) return b + c;
        float p = d * 0.45f, s = p / 4f;
        t -= 1f;
        if (t < 0f) return -0.5f * (c * Mathf.Pow(2f, 10f * t) * Mathf.Sin((t * d - s) * (2f * Mathf.PI) / p)) + b;
        return c * Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * d - s) * (2f * Mathf.PI) / p) * 0.5f + c + b;
    }

    public static float ElasticEaseOutIn(float t, float b, float c, float d)
    {
        return OutIn(ElasticEaseOut, ElasticEaseIn, t, b, c, d);
    }

    public static float BounceEaseOut(float t, float b, float c, float d)
    {
        t /= d;
        // 7.5625 is 2.75², so the first arc reaches c exactly at t 1 / 2.75. Each later arc is a
        // smaller bounce that peaks 75%, 93.75% and 98.4375% of the way and touches c again at its
        // end.
        if (t < 1f / 2.75f) return c * (7.5625f * t * t) + b;
        if (t < 2f / 2.75f)
        {
            t -= 1.5f / 2.75f;
            return c * (7.5625f * t * t + 0.75f) + b;
        }
        if (t < 2.5f / 2.75f)
        {
            t -= 2.25f / 2.75f;
            return c * (7.5625f * t * t + 0.9375f) + b;
        }
        t -= 2.625f / 2.75f;
        return c * (7.5625f * t * t + 0.984375f) + b;
    }

    public static float BounceEaseIn(float t, float b, float c, float d)
    {
        // This plays BounceEaseOut backwards in time and flips it, so the bounces come first and
        // the curve lands smoothly.
        return c - BounceEaseOut(d - t, 0f, c, d) + b;
    }

    public static float BounceEaseInOut(float t, float b, float c, float d)
    {
        // Each half plays a full bounce curve at double speed, scaled to half of c.
        if (t < d / 2f) return BounceEaseIn(t * 2f, 0f, c, d) * 0.5f + b;
        return BounceEaseOut(t * 2f - d, 0f, c, d) * 0.5f + c * 0.5f + b;
    }

    public static float BounceEaseOutIn(float t, float b, float c, float d)
    {
        return OutIn(BounceEaseOut, BounceEaseIn, t, b, c, d);
    }

    // Back curves overshoot by the usual 1.70158 (10%).
    public static float BackEaseOut(float t, float b, float c, float d)
    {
        const float s = 1.70158f;
        t = t / d - 1f;
        return c * (t * t * ((s + 1f) * t + s) + 1f) + b;
    }

    public static float BackEaseIn(float t, float b, float c, float d)
    {
        const float s = 1.70158f;
        t /= d;
        return c * t * t * ((s + 1f) * t - s) + b;
    }

    public static float BackEaseInOut(float t, float b, float c, float d)
    {
        // The larger constant is applied to each half of the InOut curve.
        const float s = 1.70158f * 1.525f;
        t /= d / 2f;
        if (t < 1f) return c / 2f * (t * t * ((s + 1f) * t - s)) + b;
        t -= 2f;
        return c / 2f * (t * t * ((s + 1f) * t + s) + 2f) + b;
    }

    public static float BackEaseOutIn(float t, float b, float c, float d)
    {
        return OutIn(BackEaseOut, BackEaseIn, t, b, c, d);
    }
}
