/*
 * Drives a sinking platform prompt whose parent carries an Elevator. While the player is in the
 * trigger and the elevator is inactive, it shows the input prompt. It eases the parent 0.1 units
 * below RestingPos when the player is grounded, with one creak per landing, and otherwise eases it
 * back. Talking activates the elevator and turns on the LockCollision objects; Unlock turns them
 * off again.
 */
using UnityEngine;

public class ElevatorPrompt : BaseNPC
{
    public GameObject[] LockCollision;
    Elevator e;

    Vector3 elevatorPos;

    [Header("------")]
    public AudioClip sfx;
    public AudioClip creakySFX;

    bool creakyCheck;

    new void Start()
    {
        source = GetComponent<AudioSource>();
        p3d = MainScr.PlayerObj.GetComponent<Platformer3D>();
        // The parent must carry an Elevator; RestingPos is read from it on every move.
        e = transform.parent.GetComponent<Elevator>();
        elevatorPos = e.RestingPos;
    }

    public override void OnTalk()
    {
        // Guarded so a second talk after activation replays no sound, rumble or shake.
        if (!e.Active)
        {
            MainScr.audioHandler.PlayOneShot(source, sfx, AudioHandler.AudioType.SFX, false, true, 0);
            Controller.setRumble(.5f, .5f, .1f);
            CameraScript.shakeScreen(20, 10);
            InputBoxPrompt.mode = 0;

            for (int i = 0; i < LockCollision.Length; i++)
            {
                LockCollision[i].transform.gameObject.SetActive(true);
            }

            e.Active = true;
        }
    }

    public void Unlock()
    {
        Controller.setRumble(.5f, .5f, .1f);
        CameraScript.shakeScreen(20, 10);

        for (int i = 0; i < LockCollision.Length; i++)
        {
            LockCollision[i].transform.gameObject.SetActive(false);
        }
    }

    void OnTriggerStay(Collider other)
    {      
        if (other.GetComponent<PlayerScr>() && !e.Active) 
        {
            PlayerInRange = true;
            InputBoxPrompt.text = promptString;
            InputBoxPrompt.mode = 1;

            if (p3d.Grounded)
            {
                // creakyCheck stays set until the player leaves the ground or the range, so the
                // creak plays once per landing.
                if (!creakyCheck)
                {
                    MainScr.audioHandler.PlayOneShot(source, creakySFX, AudioHandler.AudioType.SFX, false, true, 0);
                    creakyCheck = true;
                }
                // Lerp by 1.5 × deltaTime eases exponentially: at a 0.02 s step each call closes
                // 3% of the remaining gap.
                transform.parent.transform.position = Vector3.Lerp(transform.parent.transform.position, new Vector3(e.RestingPos.x, e.RestingPos.y - .1f, e.RestingPos.z), 1.5f * Time.deltaTime);
            }
            else
            {
                transform.parent.transform.position = Vector3.Lerp(transform.parent.transform.position, e.RestingPos, 1.5f * Time.deltaTime);
                creakyCheck = false;
            }
        }
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        if (!PlayerInRange && !e.Active)
        {
            transform.parent.transform.position = Vector3.Lerp(transform.parent.transform.position, e.RestingPos, 1.5f * Time.deltaTime);
            creakyCheck = false;
        }
    }

    /// <summary>
    /// Empty override, so the base class's enter handling does not run here; range is handled in
    /// OnTriggerStay.
    /// </summary>
    protected override void OnTriggerEnter(Collider other)
    {
        
    }

}
