/*
 * Plays a one-shot slash effect. After a delay it shows the material's _TintColor at full alpha,
 * spins around z and steps the texture offset. After its lifetime it fades out and destroys its
 * object.
 */
using UnityEngine;

public class SlashArcMesh : MonoBehaviour
{
    [Header("--CUSTOM FIELDS--")]
    public float animSpd;
    public float delay;
    public float lifetime;
    public float rotationForce;

    [Header("--IGNORE, INTERNAL USE--")]
    public float differenceForFullAnimation;
    public Color alpha;
    public float frame;
    public float animStep, step;
    Renderer rend;
    Vector3 initRot;

    // Use this for initialization
    void Start()
    {
        rend = GetComponent<Renderer>();
        initRot = transform.eulerAngles;

        // Starts fully transparent so nothing shows before the delay; accessing rend.material
        // gives this renderer its own material instance.
        alpha = rend.material.GetColor("_TintColor");
        alpha.a = 0;
        rend.material.SetColor("_TintColor", alpha);
    }

    void FixedUpdate()
    {
        if (!MainScr.isGlobalPaused())
        {
            // step and animStep count in 60 Hz frame units, whatever the fixed timestep.
            step += 1 * 60 * Time.deltaTime;

            if (step > delay)
            {
                if (step < lifetime)
                {
                    alpha.a = 1;
                    rend.material.SetColor("_TintColor", alpha);
                    transform.eulerAngles = new Vector3(initRot.x, initRot.y, transform.eulerAngles.z + rotationForce);

                    differenceForFullAnimation = animSpd * 4;
                    animStep += 1 * 60 * Time.deltaTime;

                    if (animStep > animSpd)
                    {
                        if (frame < 1.0f)
                        {
                            // The offset goes 0.25, 0.5, 0.75, 1.0 and then holds at 1.0.
                            frame += 0.25f;
                        }
                        rend.material.mainTextureOffset = new Vector2(0f, frame);

                        animStep = 0;
                    }
                }
            }

            if (step > lifetime)
            {
                // From alpha 1 at a 0.02 s step this loses 0.24 per tick, so the object is
                // destroyed on the fifth tick.
                alpha.a -= 12 * Time.deltaTime;
                rend.material.SetColor("_TintColor", alpha);
                if (alpha.a < 0)
                {
                    Destroy(gameObject);
                }
            }
        }
    }
}
