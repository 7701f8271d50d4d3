/*
 * Runs line-of-sight checks from an enemy or a partner toward the player and sets the owner's
 * alert, attack_range or enemyInRange flags. The owner components come from the parent object, and
 * HitboxType picks which check runs. The work happens on only one of every stepMax fixed steps,
 * and only while the game is unpaused. Debug lines draw in play mode and gizmos draw when the
 * object is selected in the editor; ExecuteInEditMode makes Awake run there too.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

[ExecuteInEditMode]
public class HitboxConfirm : MonoBehaviour {
	private int flag = 0;

	public Property HitboxType;

    /// <summary>
    /// Chooses the check in MomoUpdate: AlertRange and AttackRange use the CommonEnemy owner, and
    /// PartnerAttackRange uses the PartnerAI owner.
    /// </summary>
    public enum Property
    {
        None,
        AttackRange,
        AlertRange,
        PartnerAttackRange
    }
        private BoxCollider b;
		private CommonEnemy enemy;
        private PartnerAI partner;
        private int step = 0;
        private Vector3 enemyPos;
        private Vector3 partnerPos;
        private RaycastHit hit;
        public float viewConeHeight = 1.0f;
		public float attackDist = 1.5f;
        public float alertDist = 5.0f;
        public float alertViewCone = 45.0f;
        public float nearAlertDist = 1.0f;
        private float nearAlertAngle = 45.0f;
        private int stepMax = 2;

        private Vector3 rayDir;

        void Awake ()
	    {
		    // The owners are read from the parent, so this object must have one; either owner may
		    // be absent.
		    b = transform.GetComponent<BoxCollider>();
		    enemy = transform.parent.gameObject.GetComponent<CommonEnemy> ();
            partner = transform.parent.gameObject.GetComponent<PartnerAI>();
        }

        void FixedUpdate()
        {
            if (!MainScr.isGlobalPaused())
            {
                MomoUpdate();
            }
        }

        void MomoUpdate ()
	    {
            GameObject playerObj = MainScr.PlayerObj;

            if (enemy)
            {
                // Yaws the hitbox with the owner's facing: a facing x of 1 gives 90 degrees and -1
                // gives -90.
                transform.rotation = Quaternion.Euler(0, 90f * enemy.facingDirection.x, 0);
            }
            else if (partner)
            {
                transform.rotation = Quaternion.Euler(0, 90f * partner.facingDirection.x, 0);
            }

            
            if (playerObj != null)
			{
                // Ray work runs only on step 0. With stepMax 2 that is every other fixed step,
                // which halves the raycasts.
                if (step == 0)
                {
                    // Rays aim at Platformer3D.Platformer3DCurrentPos raised by viewConeHeight,
                    // the same lift applied to the owner's end of the ray.
                    Vector3 playerPos = Platformer3D.Platformer3DCurrentPos + new Vector3(0.0f, viewConeHeight, 0.0f);
                    // enemy is null when the owner is a partner without a CommonEnemy on the
                    // same parent, and the depth flattening is skipped then.
                    if (enemy && enemy.forceZDepth)
                    {
                        playerPos.z = enemy.zDepth;
                    }

                    // A partner owner takes precedence. enemyPos is refreshed only on the enemy
                    // path.
                    if (partner)
                    {
                        partnerPos = partner.transform.position + new Vector3(0f, viewConeHeight);
                        rayDir = Vector3.Normalize(playerPos - partnerPos);
                    }
                    else
                    {
                        enemyPos = enemy.transform.position + new Vector3(0f, viewConeHeight);
                        if (enemy.forceZDepth)
                        {
                            enemyPos.z = enemy.zDepth;
                        }
                        rayDir = Vector3.Normalize(playerPos - enemyPos);
                    }

                    // Only colliders on layers 0 and 8 can block these rays or be hit by them.
                    int layerMask = 1 | (1 << 8);

                    if (HitboxType == Property.AlertRange)
                    { 
                        // Enemies that are already alert or peaceful skip the whole check, so this
                        // check only ever turns alert on.
                        if (!enemy.alert && !enemy.peaceful)
                        {
                            Vector3 right = enemy.facingDirection;
                            bool viewAlert = false;
                            bool nearAlert = false;

                            // Forward cone: with alertViewCone 45, the player must lie within 45
                            // degrees of the facing direction.
                            if (Vector3.Angle(right, rayDir) <= alertViewCone)
                            {
                                viewAlert = true;
                            }
                            // The near check passes when the ray is within nearAlertAngle of
                            // horizontal in any direction, including behind. For example, a level
                            // player 3 units behind passes here but then fails the nearAlertDist
                            // test of 1.
                            if (Vector3.Angle(enemy.transform.up, rayDir) >= 90.0f - (nearAlertAngle) && Vector3.Angle(enemy.transform.up, rayDir) <= 90.0f + (nearAlertAngle))
                            {
                                nearAlert = true;
                            }

                            if (viewAlert || nearAlert)
                            {
                                if (Physics.Raycast(enemyPos, rayDir, out hit, alertDist, layerMask))
                                {
                                    // Alert counts only if the first thing the ray meets is the
                                    // player, so colliders on the tested layers block sight.
                                    if (hit.transform.gameObject == playerObj)
                                    {
                                        if (viewAlert)
                                        {
                                            enemy.alert = true;
                                        }
                                        else if (nearAlert)
                                        {
                                            if (hit.distance < nearAlertDist)
                                            {
                                                enemy.alert = true;
                                            }
                                        }
                                    }


                                    Color lineColor = Color.green;
                                    Vector3 dir = Vector3.Normalize(Quaternion.Euler(0, alertViewCone, 0) * right);
                                    Vector3 dir2 = Vector3.Normalize(Quaternion.Euler(0, -alertViewCone, 0) * right);

                                    // Debug lines turn red once the enemy is alert, and they are
                                    // drawn only when the ray hit something.
                                    if (enemy.alert)
                                    {
                                        lineColor = Color.red;
                                    }

                                    Debug.DrawLine(enemyPos, enemyPos + (dir * alertDist), lineColor);
                                    Debug.DrawLine(enemyPos, enemyPos + (dir2 * alertDist), lineColor);
                                }
                            }
                        }
                    }
                    else if (HitboxType == Property.AttackRange)
                    {
                        // The ray length caps detection at attackDist. attack_range ends true only
                        // when the player is the nearest hit, and the field is written only when
                        // it changes.
                        if (Physics.Raycast(enemyPos, rayDir, out hit, attackDist, layerMask))
                        {
                            if (hit.transform.gameObject == playerObj && hit.distance <= attackDist)
                            {
                                if (enemy.attack_range == false)
                                {
                                    enemy.attack_range = true;
                                }
                            }
                            else
                            {
                                if (enemy.attack_range == true)
                                {
                                    enemy.attack_range = false;
                                }
                            }
                        }
                        else
                        {
                            if (enemy.attack_range == true)
                            {
                                enemy.attack_range = false;
                            }
                        }

                        Debug.DrawLine(enemyPos, enemyPos + (enemy.transform.forward * attackDist), Color.yellow);
                    } else if (HitboxType == Property.PartnerAttackRange)
                    {
                        // This ray has no length or layer limit. The flag turns true on an enemy
                        // hit within attackDist and false on any hit beyond it; a near non-enemy
                        // hit or no hit leaves it unchanged.
                        if (Physics.Raycast(partnerPos, rayDir, out hit))
                        {
                            if (hit.distance <= attackDist)
                            {
                                if (hit.transform.gameObject.GetComponent<CommonEnemy>() && partner.enemyInRange == false)
                                {                           
                                    partner.enemyInRange = true;
                                }
                            } else if (partner.enemyInRange == true)
                            {
                                partner.enemyInRange = false;
                            }

                        }

                        Debug.DrawLine(partnerPos, partnerPos + (partner.transform.forward * attackDist), Color.yellow);
                    }
                }
			}

            // Advances even when there is no player, so the cycle keeps its rhythm.
            step += 1;
            if (step >= stepMax)
            {
                step = 0;
            }
        }

		void OnDrawGizmosSelected () 
		{
            // The cached owner is used only to choose a branch; it is fetched again from the
            // parent for drawing.
            if (enemy)
            {
                CommonEnemy meh = transform.parent.gameObject.GetComponent<CommonEnemy>();
                Vector3 enemyPos = meh.transform.position + new Vector3(0.0f, viewConeHeight);
                if (meh.forceZDepth)
                {
                    enemyPos.z = meh.zDepth;
                }

                Vector3 right = meh.facingDirection;

                if (HitboxType == Property.AlertRange)
                {
                    // Two lines are yawed by plus and minus alertViewCone about the vertical axis
                    // and two are rolled about the z axis, outlining the cone sideways and up and
                    // down.
                    Vector3 dir = Vector3.Normalize(Quaternion.Euler(0, alertViewCone, 0) * right);
                    Vector3 dir2 = Vector3.Normalize(Quaternion.Euler(0, -alertViewCone, 0) * right);
                    Vector3 dir3 = Vector3.Normalize(Quaternion.Euler(0, 0, alertViewCone) * right);
                    Vector3 dir4 = Vector3.Normalize(Quaternion.Euler(0, 0, -alertViewCone) * right);

                    Gizmos.color = Color.green;
                    Gizmos.DrawLine(enemyPos, enemyPos + (dir * alertDist));
                    Gizmos.DrawLine(enemyPos, enemyPos + (dir2 * alertDist));
                    Gizmos.DrawLine(enemyPos, enemyPos + (dir3 * alertDist));
                    Gizmos.DrawLine(enemyPos, enemyPos + (dir4 * alertDist));
                }
                else if (HitboxType == Property.AttackRange && MainScr.PlayerObj != null)
                {
                    Gizmos.color = Color.yellow;
                    // Attack reach is drawn along the facing direction, and only while a player
                    // object exists.
                    Gizmos.DrawLine(enemyPos, enemyPos + (right * attackDist));
                }
            } else if (partner)
            {
                PartnerAI meh = transform.parent.gameObject.GetComponent<PartnerAI>();
                Vector3 partnerPos = meh.transform.position + new Vector3(0.0f, viewConeHeight);

                Vector3 dir = meh.facingDirection;

                if (HitboxType == Property.PartnerAttackRange)
                {

                    Gizmos.color = Color.yellow;
                    Gizmos.DrawLine(partnerPos, partnerPos + (dir * attackDist));
                }
            }
        }
    }
