/*
 * Animates a refraction circle: Play resets it, then each unpaused fixed step eases its rotation,
 * scale, position and the shader _Refraction and _Alpha values toward fixed targets.
 */
using UnityEngine;


public class RefractionCircleControl : MonoBehaviour {
    private Renderer r;
    private float step;
    private Vector3 initScale;
    private Vector3 initPos;

    public float refraction;
    public float alpha;

    public bool playing;

    public bool rotateLeft;

    private void Awake() {
        r = GetComponent<Renderer>();
        // Initial scale and position are cached before Reset, which restores them.
        initScale = transform.localScale;
        initPos = transform.localPosition;
        Reset();
        // Set after Reset so the circle starts fully transparent until Play, which resets alpha to
        // 0.8.
        r.material.SetFloat("_Refraction", 1);
        r.material.SetFloat("_Alpha", 0);
    }

    public void Reset() {
        step = 0;
        Vector3 v3 = new Vector3(0,180,180);
        transform.localRotation = Quaternion.Euler(v3);
        transform.localScale = initScale;
        transform.localPosition = initPos;
        refraction = 0;
        r.material.SetFloat("_Refraction", refraction);
        alpha = 0.8f;
        r.material.SetFloat("_Alpha", alpha);
    }

    public void Play() {
        Reset();
        playing = true;
    }

    void FixedUpdate () {
        if(!MainScr.isGlobalPaused()){
            if (playing) {
                step += 1 * 60 * Time.deltaTime;

                float val;
                if (rotateLeft) {
                    val = 2;
                }
                else {
                    val = 0;
                }

                Vector3 tempRot = transform.localRotation.eulerAngles;
                // Each ease uses a factor scaled by 60 times deltaTime, so at a 60 Hz fixed step
                // the rotation moves 1% of the remaining way each step; rotateLeft picks a z
                // target of 360 instead of 0.
                tempRot = Vector3.Lerp(tempRot, new Vector3(0, 180, 180 * val), 0.01f * 60 * Time.deltaTime);

                transform.localRotation = Quaternion.Euler(tempRot);

                transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(initScale.x * 5, initScale.y * 5, initScale.z * 5), 0.05f * 60 * Time.deltaTime);

                transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(initPos.x, initPos.y, initScale.z + 1), 0.005f * 60 * Time.deltaTime);

                refraction = Mathf.Lerp(refraction, 1, 0.05f * 60 * Time.deltaTime);

                r.material.SetFloat("_Refraction", refraction);

                // At 60 Hz alpha falls by 10% per step, from 0.8 to 0.72 after the first.
                alpha = Mathf.Lerp(alpha, 0, 0.1f * 60 * Time.deltaTime);

                r.material.SetFloat("_Alpha", alpha);
            }
        }
    }
}
