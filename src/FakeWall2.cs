/*
 * On the first player contact it disables its trigger and fades every child sprite toward
 * transparent, using the first sprite's colour.
 */
using UnityEngine;

public class FakeWall2 : MonoBehaviour
{
    public bool active;
    private float step;
    private SpriteRenderer[] r;
    private Color alpha;
    private BoxCollider bc;
    private Secret s;

    void Start()
    {
        r = GetComponentsInChildren<SpriteRenderer>();
        bc = GetComponent<BoxCollider>();
        alpha = r[0].color;
        alpha.a = 1;

        // Moves the object to layer 2, Unity's built-in Ignore Raycast layer.
        if (this.gameObject.layer != 2)
        {
            gameObject.layer = 2;
        }
    }

    void FixedUpdate()
    {
        if(active)
        {
            step += (60.0f * Time.deltaTime);

            // Loses 6 alpha per second, so the sprites are fully transparent after about a sixth
            // of a second.
            alpha.a -= 6 * Time.deltaTime;
            for(int i = 0; i < r.Length; i++)
            {
                r[i].color = alpha;
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        PlayerScr p = other.GetComponent<PlayerScr>();
        if(!active && (p != null))
        {
            bc.enabled = false;

            active = true;
        }
    }
}
