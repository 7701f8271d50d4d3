/*
 * A destroyable window that the player can break only after a given event flag is set, and that
 * releases hidden enemies when it breaks. OnTriggerStay breaks it only when the player overlaps
 * it, the game is not paused, the flag entry equals 1 and the object is destroyable. It then
 * disables bc, shakes the camera, and activates each listed enemy already alerted, facing the
 * player and moving upward. Break hides the model, plays the breaking sound from a separate
 * instance and detaches the effects so they stay in the scene.
 */
using UnityEngine;

public class WindowsThatBreak : DestroyableObject {
    /// <summary>
    /// Index into GameData.current.MomoEvent; the window can break only while that entry is 1.
    /// </summary>
    public int triggerFlag;
    public GameObject[] EnemiesToSpawn;
    /// <summary>
    /// Animation state played from its start on spawned enemies that have a KnifeBakmanBehaviour or
    /// AssassinBakmanBehaviour.
    /// </summary>
    public string enemyAnim;

    protected override void OnTriggerStay(Collider other)
    {
        if (other.GetComponent<PlayerScr>())
        {
            if (!broken && !MainScr.isGlobalPaused())
                if (GameData.current.MomoEvent[triggerFlag] == 1)
                    if (destroyable)
                    {
                        bc.enabled = false;
                        CameraScript.shakeScreen(20, 20, 0, 30);
                        Break();
                        for (int i = 0; i < EnemiesToSpawn.Length; i++)
                        {
                            EnemiesToSpawn[i].transform.gameObject.SetActive(true);
                            EnemiesToSpawn[i].transform.gameObject.GetComponent<CommonEnemy>().alert = true;
                            EnemiesToSpawn[i].transform.gameObject.GetComponent<CommonEnemy>().FacePlayer();
                            // Each released enemy gets an upward velocity of 5, so it leaps out
                            // instead of dropping straight down.
                            EnemiesToSpawn[i].transform.gameObject.GetComponent<CommonEnemy>().velocity = new Vector3(0, 5, 0);
                            if (EnemiesToSpawn[i].transform.gameObject.GetComponent<KnifeBakmanBehaviour>())
                            {
                                EnemiesToSpawn[i].transform.gameObject.GetComponent<KnifeBakmanBehaviour>().anim.Play(enemyAnim, -1, 0f);
                            }
                            if (EnemiesToSpawn[i].transform.gameObject.GetComponent<AssassinBakmanBehaviour>())
                            {
                                EnemiesToSpawn[i].transform.gameObject.GetComponent<AssassinBakmanBehaviour>().anim.Play(enemyAnim, -1, 0f);
                            }
                        }
                    }
        }
    }

    protected override void Break()
    {
        if (!broken)
        {
            ModelObj.transform.gameObject.SetActive(false);
            // The sound plays from a new instance placed at the window rather than from the window
            // itself.
            soundInstance = Instantiate(soundPrefab);
            soundInstance.transform.position = this.transform.position;
            MainScr.audioHandler.PlayOneShot(soundInstance.GetComponent<AudioSource>(), death_sfx2, AudioHandler.AudioType.SFX, false, true, 0f);
            if (DustParticle)
            {
                DustParticle.transform.gameObject.SetActive(true);
                // Unparented so the dust stays where it is when this object's hierarchy is later
                // disabled or destroyed.
                DustParticle.transform.parent = null;
            }
            for (int i = 0; i < DestructionParticle.Length; i++)
            {
                DestructionParticle[i].Play();
                // Each destruction particle is detached right after it starts, for the same reason
                // as the dust.
                DestructionParticle[i].transform.parent = null;
            }
            // Set last; the guard at the top makes any later call do nothing.
            broken = true;
        }
    }
}
