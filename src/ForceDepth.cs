/*
 * Pins the object's world z to depth. Awake does so when ForceOnAwake is set or the object is
 * static, and Start does so when ForceOnStart is set. Each disables the component unless
 * ForceEveryFrame is on, in which case FixedUpdate rewrites z on every physics step.
 */
using UnityEngine;

public class ForceDepth : MonoBehaviour
{
    public float depth;

    public bool ForceOnStart = true;
    public bool ForceOnAwake = false;
    public bool ForceEveryFrame = false;

    void Awake()
    {
        if (ForceOnAwake || this.transform.gameObject.isStatic)
		{
			if (transform.position.z != depth)
			{
				transform.position = new Vector3(
					transform.position.x,
					transform.position.y,
					depth);
			}
			// Disabling here also means Unity never calls Start on this component.
			if (ForceEveryFrame == false)
				this.enabled = false;
		}
    }

    void Start()
    {
        if (ForceOnStart)
		{
			if (transform.position.z != depth)
			{
				transform.position = new Vector3(
					transform.position.x,
					transform.position.y,
					depth);
			}
			if (ForceEveryFrame == false)
				this.enabled = false;
		}
    }
    void FixedUpdate()
    {
        
        if (ForceEveryFrame)
        {
            transform.position = new Vector3(
                transform.position.x,
                transform.position.y,
                depth);
        }
    }
}
