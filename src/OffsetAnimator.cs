/*
 * A flip-book animator. While Animate is set, it swaps the renderer's main texture through the
 * frames array every animSpeed seconds. It also keeps the object at posOffset from Parent,
 * mirrored in x by the player's facing direction. Nothing advances during a global pause, and a
 * non-looping run ends with Reset, which clears Animate and rewinds.
 */
using UnityEngine;

public class OffsetAnimator : MonoBehaviour {
    public Texture nothingTex;
    public bool Animate;
    public bool loop;
    public int frame;
    public Texture[] frames;
    private float numberOfFrames;
    public float animSpeed = 0.2f;
    private float offset;
    private float step;
    private Renderer rend;
    [Header ("Hack to control positioning")]
    public GameObject Parent;
    public Vector3 posOffset;
    
    void Start () {
        if (Parent != null) {
            transform.SetParent (Parent.transform);
        }
        rend = GetComponent<Renderer> ();
        // numberOfFrames is fixed at Start, so later changes to frames are not counted.
        numberOfFrames = frames.Length;
    }

    public void Reset () {
        Animate = false;
        frame = 0;
        offset = 0;
        step = 0;
    }

    void FixedUpdate () {
        if (!MainScr.isGlobalPaused ()) {
            if (Animate) {
                step += Time.deltaTime;
                if (step > animSpeed) {
                    rend.material.SetTextureOffset ("_MainTex", new Vector2 (offset, 0));
                    frame += 1;
                    // frame runs from 1 to numberOfFrames and indexes frames[frame - 1]. For
                    // example, with 4 frames, reaching 5 wraps to 0 when looping, and frame 0
                    // leaves the last texture on screen for one more interval.
                    if (frame > numberOfFrames) {
                        if (loop) {
                            frame = 0;
                        } else {
                            Reset ();
                        }
                    }
                    if (frame > 0) {
                        // A null entry shows nothingTex, which gives a blank frame.
                        if (frames [frame - 1] == null) {
                            rend.material.SetTexture ("_MainTex", nothingTex);
                        } else {
                            rend.material.SetTexture ("_MainTex", frames [frame - 1]);
                        }
                    }
                    step = 0;
                }

                // Parent must be set while Animate is true, and the x offset flips sign with the
                // player's facing.
                transform.position = new Vector3 (Parent.transform.position.x + (posOffset.x * MainScr.PlayerObj.GetComponent<Platformer3D> ().facingDirection.x), Parent.transform.position.y + posOffset.y, Parent.transform.position.z + posOffset.z);
                transform.rotation = Quaternion.Euler (-90, 90 * MainScr.PlayerObj.GetComponent<Platformer3D> ().facingDirection.x, 0);
            }
        }
    }
}
