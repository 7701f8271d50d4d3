/*
 * Drives the alpha of the attached UI Image from the player's status effects. While a SILENCE
 * effect is active, the image snaps to full opacity and eases back to 0.6. Once the effect ends,
 * it fades to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class SilencedIndicator : MonoBehaviour
{
    Image image;
    float alpha;
    bool pendulum;

    private void Awake()
    {
        image = GetComponent<Image>();
        // alpha starts at 0, so the image begins invisible.
        image.color = MainScr.SetColorAlpha(image.color, alpha);
    }

    private void FixedUpdate()
    {
        if (!MainScr.isGlobalPaused())
        {
            StatusEffect statuseffect = Platformer3D.status_effects.Find(x => x.type == StatusEffectType.SILENCE);

            if (statuseffect != null)
            {
                if(alpha < 0.6f)
                {
                    alpha = 1f;
                }
                else
                {
                    // The rate works out to 0.6 per second; at a 0.02 s fixed step each tick moves
                    // 0.012, so going from 1 to 0.6 takes about 34 ticks.
                    alpha = Mathf.MoveTowards(alpha, 0.6f, Time.deltaTime * 60f * 0.01f);
                }
            }
            else
            {
                alpha = Mathf.MoveTowards(alpha, 0f, Time.deltaTime * 60f * 0.01f);
                pendulum = false;
            }

            image.color = MainScr.SetColorAlpha(image.color, alpha);
        }
    }
}
