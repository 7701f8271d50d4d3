/*
 * Spawns three copies of ArrowPrefab at this object's position and facing, then destroys itself
 * once all three are out. A step counter grows by 60 × Time.deltaTime on each physics tick and is
 * compared against 5, 10 and 15. A separate flag for each threshold lets each arrow spawn at most
 * once. Every arrow gets the shared init_pos, has its charge effect turned on and has its damage
 * raised, and shot counts the spawns that trigger the self-destruct.
 */
using UnityEngine;

public class TrippleArrow : MonoBehaviour
{
    GameObject ArrowInst;
    public GameObject ArrowPrefab;
    public Vector3 init_pos;
    float step = 0;
    bool check1;
    bool check2;
    bool check3;
    int shot;

    void FixedUpdate()
    {
        // Inside FixedUpdate, Unity's Time.deltaTime returns the fixed step, so scaling by 60
        // measures time in 60-per-second ticks.
        step += 1 * Time.deltaTime * 60;
        if (step == 5 && check1 == false)
        {
            ArrowInst = (GameObject)Object.Instantiate(ArrowPrefab);
            ArrowInst.transform.position = transform.position;
            ArrowInst.transform.forward = transform.forward;
            ArrowInst.GetComponent<PlayerArrow>().init_pos = init_pos;
            ArrowInst.GetComponent<PlayerArrow>().ExtraChargeFx=true;
            // Physical damage goes up by half and is rounded up: a prefab value of 7 becomes
            // Ceil(10.5) = 11.
            ArrowInst.GetComponent<PlayerDamage>().PhysDmg = (int)Mathf.Ceil(ArrowInst.GetComponent<PlayerDamage>().PhysDmg * 1.5f);
            // Magic damage is copied from the boosted physical value, so both end up equal.
            ArrowInst.GetComponent<PlayerDamage>().MagDmg = (int)ArrowInst.GetComponent<PlayerDamage>().PhysDmg;
            shot++;
            check1 = true;
        }
        else if (step == 10 && check2 == false)
        {
            ArrowInst = (GameObject)Object.Instantiate(ArrowPrefab);
            ArrowInst.transform.position = transform.position;
            ArrowInst.transform.forward = transform.forward;
            ArrowInst.GetComponent<PlayerArrow>().init_pos = init_pos;
            ArrowInst.GetComponent<PlayerArrow>().ExtraChargeFx = true;
            ArrowInst.GetComponent<PlayerDamage>().PhysDmg = (int)Mathf.Ceil(ArrowInst.GetComponent<PlayerDamage>().PhysDmg * 1.5f);
            ArrowInst.GetComponent<PlayerDamage>().MagDmg = (int)ArrowInst.GetComponent<PlayerDamage>().PhysDmg;
            shot++;
            check2 = true;
        }
        else if (step == 15 && check3 == false)
        {
            ArrowInst = (GameObject)Object.Instantiate(ArrowPrefab);
            ArrowInst.transform.position = transform.position;
            ArrowInst.transform.forward = transform.forward;
            ArrowInst.GetComponent<PlayerArrow>().init_pos = init_pos;
            ArrowInst.GetComponent<PlayerArrow>().ExtraChargeFx = true;
            ArrowInst.GetComponent<PlayerDamage>().PhysDmg = (int)Mathf.Ceil(ArrowInst.GetComponent<PlayerDamage>().PhysDmg * 1.5f);
            ArrowInst.GetComponent<PlayerDamage>().MagDmg = (int)ArrowInst.GetComponent<PlayerDamage>().PhysDmg;
            shot++;
            check3 = true;
        }
        // The object removes itself only after all three spawns have been counted.
        if (shot == 3)
        {
            Destroy(gameObject);
        }
    }
}
