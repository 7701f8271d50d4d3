using UnityEngine;

/// <summary>
/// Floor geyser of the Frikka arena. Setting active (with step 0) starts one cycle: the warning
/// object shows for warningTime, then the eruption object (which carries the damaging collider) for
/// eruptionTime, after which the trap switches itself off. step counts 60ths of a second.
/// </summary>
public class GeyserTrapController : MonoBehaviour
{
    public bool active;
    public float step;

    public GameObject warningObj;
    public GameObject eruptionObj;
    public float warningTime = 60f;
    public float eruptionTime = 90f;

    void Start()
    {
        Show(warningObj, false);
        Show(eruptionObj, false);
    }

    void FixedUpdate()
    {
        if (MainScr.isGlobalPaused())
            return;
        if (active)
        {
            step += 60f * Time.deltaTime;
            if (step >= warningTime + eruptionTime)
                active = false;
        }
        Show(warningObj, active && step < warningTime);
        Show(eruptionObj, active && step >= warningTime);
    }

    static void Show(GameObject obj, bool v)
    {
        if (obj != null && obj.activeSelf != v)
            obj.SetActive(v);
    }
}
