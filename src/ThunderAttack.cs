/*
 * On spawn, points the attack along the player's facing and searches every CommonEnemy for the
 * nearest one within homingDistance, measured in x and y. An enemy only counts if the path to it
 * is clear. If one is found, the attack moves to the centre of that enemy's collider while keeping
 * its own depth. Nothing happens when there is no player object.
 */
using UnityEngine;

public class ThunderAttack : MonoBehaviour
{

    public GameObject target;
    private GameObject hit_target;
    private GameObject homingTarget;
    private Vector3 homingPos;

    public float homingDistance = 10f;

    // Use this for initialization
    void Start()
    {

        if (MainScr.PlayerObj != null)
        {
            //Orient towards player facing
            Vector3 p3dFacingDir = MainScr.PlayerObj.GetComponent<Platformer3D>().facingDirection;
            transform.forward = p3dFacingDir;

            //Find nearby enemies
            CommonEnemy[] enemyObjs = FindObjectsOfType<CommonEnemy>();
            float dist = 0;
            float lowestDist = 0;
            GameObject lowestDistTarget = null;
            foreach (CommonEnemy e in enemyObjs)
            {
                // Vector2.Distance drops z, so depth never affects the range check.
                dist = Vector2.Distance(transform.position, e.transform.position);
                if (dist < homingDistance)
                {
                    RaycastHit rayinfo;
                    Vector3 startpos = transform.position;
                    // Both ends are flattened to z 0 and the ray stops at dist, so only obstacles
                    // between the attack and the enemy count.
                    startpos.z = 0;

                    Vector3 endpos = e.GetComponent<Collider>().bounds.center;
                    endpos.z = 0;
                    // Layer mask 1 tests only the first layer, and any hit there treats the enemy
                    // as hidden.
                    if (Physics.Raycast(startpos, endpos - startpos, out rayinfo, dist, 1))
                    {
                        //Skip, line of sight blocked by terrain
                    }
                    else
                    {
                        //Line of sight to this object, can proceed with distance checking
                        if (lowestDistTarget == null)
                        {
                            // The first visible enemy becomes the candidate, and later ones
                            // replace it only when strictly closer, so a tie keeps the earlier
                            // one.
                            lowestDistTarget = e.gameObject;
                            lowestDist = Vector2.Distance(transform.position, lowestDistTarget.transform.position);
                        }
                        else
                        {
                            dist = Vector2.Distance(transform.position, e.transform.position);
                            if (dist < lowestDist)
                            {
                                lowestDistTarget = e.gameObject;
                                lowestDist = Vector2.Distance(transform.position, lowestDistTarget.transform.position);
                            }
                        }
                    }
                }

            }

            //Pick an enemy target to teleport to (if any)
            if (lowestDistTarget != null)
            {
                homingTarget = lowestDistTarget;
                homingPos = lowestDistTarget.transform.position;
                // Without a collider the target's transform position is used instead of its bounds
                // centre.
                if (lowestDistTarget.GetComponent<Collider>())
                {
                    homingPos = lowestDistTarget.GetComponent<Collider>().bounds.center;
                }
                transform.position = new Vector3(homingPos.x, homingPos.y, transform.position.z);
            }

        }
    }


}
