/*
 * Each physics step, forces this object's z to -113 while keeping x and y.
 */
using UnityEngine;

public class EnemyHealthBar : MonoBehaviour {
	void FixedUpdate ()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, -113);
	}
}
