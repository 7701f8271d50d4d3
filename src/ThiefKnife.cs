/*
 * Moves a thrown knife straight along x from its spawn point at a fixed depth of -100, optionally
 * spins its model, and plays its sound once on start.
 */
using UnityEngine;

public class ThiefKnife : MonoBehaviour
{
    public GameObject model;
    public bool rotate;
    public float power;
    public float mirror = 1;
    public AudioClip sfx;
    private Vector3 moveDirection;
    private Vector3 initpos;
    // Use this for initialization
    void Start()
    {
        initpos = new Vector3(transform.position.x, transform.position.y, -100);
        MainScr.audioHandler.PlayOneShot(GetComponent<AudioSource>(),sfx, AudioHandler.AudioType.SFX, false);
    }

    void FixedUpdate()
    {
        if (!MainScr.isGlobalPaused())
        {

            // The offset builds up each tick. With power 0.2 and a 60 fps delta the knife moves
            // 0.2 units per tick, and only x ever changes.
            moveDirection.x += power * Time.deltaTime * 60;
            moveDirection.y = 0;
            moveDirection.z = 0;
            transform.position = initpos + moveDirection;

            if (rotate == true)
                model.transform.Rotate(0, Time.deltaTime * 60 * 10 * -mirror, 0, Space.Self);
        }
    }
}
