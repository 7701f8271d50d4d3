/*
 * Every freq fixed ticks this spawns amt copies of prefab, each at a random offset of up to
 * random_offset on each axis from this object. Spawns fire when step % freq equals 1, so freq 50
 * fires at steps 1, 51, 101 and so on.
 */
using UnityEngine;

public class DebugSpawner : MonoBehaviour
{

    GameObject instance;
    public GameObject prefab;
    int step;
    public int freq;
    public int amt;
    public float random_offset;

    // Update is called once per frame
    void FixedUpdate()
    {
        step++;
        if (step%freq == 1)
        {
            for (int i = 0; i < amt; i++)
            {
                instance = Instantiate(prefab);
                instance.transform.position = new Vector3(transform.position.x + Random.Range(-random_offset, random_offset),
                    transform.position.y + Random.Range(-random_offset, random_offset), 
                    transform.position.z + Random.Range(-random_offset, random_offset)
                    );
            }
        }
    }
}
