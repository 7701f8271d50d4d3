/*
 * Turns an animated character's head toward a target through Unity's look-at IK. The target is
 * recomputed only every updateDelay ticks, and the look weight fades in while the player is within
 * 5 units.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]

public class IKControl : MonoBehaviour
{
    public float limitIKStep = 0;
    public bool limitIKAnim = true;

    public bool ikActive = false;
    protected Animator animator;

    public bool playerInRange = false;

    [Header("Head IK")]
    public Vector3 lookAtPos;
    public bool lookAtPlayer = true;
    float lookWeight = 0.0f;


    public Vector2 maxHeadRotation = new Vector2(45f, 15f);

    public float updateDelay = 6f;

    public float lookMaxWeight = 1.0f;

    [Header("Edit these (custom settings)")]
    public Vector3 lookOffset;
    public GameObject lookObj;

    private BaseNPC npc;

    void Awake()
    {
        animator = GetComponent<Animator>();
        npc = GetComponent<BaseNPC>();

        if (lookAtPlayer)
        {
            // Defaults the look target to the player; OnAnimatorIK retries this if the player was
            // not present yet.
            lookObj = MainScr.PlayerObj;
        }
    }

    public void ResetHeadWeight()
    {
        lookWeight = 0f;
        // Pushes the zero weight to the animator at once instead of waiting for the next IK pass.
        animator.SetLookAtWeight(lookWeight);
    }

    void OnAnimatorIK(int layerIndex)
    {
        if (animator)
        {
            if (ikActive)
            {

                Vector3 distance = transform.position - MainScr.PlayerObj.transform.position;

                if (lookAtPlayer)
                {
                    if (lookObj == null)
                    {
                        lookObj = MainScr.PlayerObj;
                    }
                }
                if (lookObj != null)
                {
                    // Throttle: the counter gains about 1 per frame at 60 fps, so the target is
                    // recomputed roughly every sixth frame and the remainder is kept. Between
                    // updates the last weight and position are re-applied.
                    limitIKStep += 60f * Time.deltaTime;

                    limitIKAnim = true;
                    if (limitIKStep > updateDelay)
                    {
                        limitIKAnim = false;
                        limitIKStep = limitIKStep % updateDelay;
                    }
                    if (!limitIKAnim)
                    {
                        if (npc)
                        {
                            // Turn and tilt scale with the offset to the target over 5 units,
                            // capped at the limits: 2.5 units to the side gives 22.5 degrees with
                            // the default 45.
                            float headRotationLimit = Mathf.Clamp((transform.position.x - lookObj.transform.position.x) / 5f * maxHeadRotation.x, -maxHeadRotation.x, maxHeadRotation.x);
                            float headTilt = Mathf.Clamp((transform.position.y - lookObj.transform.position.y) / 5f * maxHeadRotation.y * 2f, -maxHeadRotation.y, maxHeadRotation.y);

                            Vector3 rotationVector = Quaternion.Euler(headTilt, 180 - npc.modelAngle + headRotationLimit, 0) * transform.forward;

                            // The look point is one unit out from the body in the rotated
                            // direction, plus lookOffset.
                            Vector3 headPosition = transform.position + rotationVector + lookOffset;

                            lookAtPos = headPosition;
                        }
                        else
                        {
                            lookAtPos = lookObj.transform.position + lookOffset;
                        }
                        // sqrMagnitude under 25 means within 5 units, measured to the player even
                        // when lookObj is another object.
                        if (distance.sqrMagnitude < 25)
                        {
                            playerInRange = true;
                            // At 60 fps each update moves the weight by 0.6 × (1/60) × 6 = 0.06
                            // toward its goal.
                            lookWeight = Mathf.MoveTowards(lookWeight, lookMaxWeight, 0.6f * Time.deltaTime * updateDelay);
                        } 
                        else
                        {
                            playerInRange = false;
                            lookWeight = Mathf.MoveTowards(lookWeight, 0f, 0.6f * Time.deltaTime * updateDelay);
                        }
                    }
                    animator.SetLookAtWeight(lookWeight);
                    animator.SetLookAtPosition(lookAtPos);
                }
            }
            else
            {
                // With IK off, the weight fades at 0.6 per second on every call, with no throttle.
                lookWeight = Mathf.MoveTowards(lookWeight, 0f, 0.6f * Time.deltaTime);
                animator.SetLookAtWeight(lookWeight);
            }
        }
    }
}
