/*
 * Cycles a SpriteRenderer through a sprite list, advancing whenever an accumulated count passes
 * animSpd, and stops while the game is globally paused.
 */
using UnityEngine;

public class AnimateSprite : MonoBehaviour
{
    public float animSpd;

    public Sprite[] sprites;

    private float step;

    private int currentFrame;

    private SpriteRenderer currentSpr;

    private void Start()
    {
        currentSpr = GetComponent<SpriteRenderer>();
    }

    private void FixedUpdate()
    {
        if (!MainScr.isGlobalPaused())
        {
            MomoUpdate();
        }
    }

    private void MomoUpdate()
    {
        // step counts 60ths of a second: with animSpd 5 and 0.02 s steps it grows by 1.2 per step,
        // so the frame advances on the fifth step and the count restarts at zero.
        step += 60f * Time.deltaTime;
        if (step > animSpd)
        {
            currentFrame++;
            if (currentFrame >= sprites.Length)
            {
                currentFrame = 0;
            }
            if (currentFrame < sprites.Length)
            {
                currentSpr.sprite = sprites[currentFrame];
            }
            step = 0f;
        }
    }
}
