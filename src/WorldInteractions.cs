/*
 * Gives a moving object splash and footstep sounds based on what it touches. Entering a collider
 * on layer 4 plays one of two splash clips at random and spawns a splash effect just above that
 * collider's position. StrongFootInteractions raycasts down to find a GroundType and plays the
 * footstep clip for stone, grass or wood. All sounds go through PlayOneShot, which uses the
 * attached pooler when there is one.
 */
using UnityEngine;

public class WorldInteractions : MonoBehaviour {

    public bool canSplashWater = true;
    public bool canReflectArrows;
    public int objectSize = 1;
    public bool canCollideProjectiles = true;
    public bool canTriggerPressurePlates = true;
    int splashsound = 1;
    AudioSource source;
    AudioSourcePooler audioPooler;

    public AudioClip SnowFootstep;
    public AudioClip WoodFootstep;
    public AudioClip StoneFootstep;
    public AudioClip SplashFootstep;
    public AudioClip SplashFootstep2;

    public GameObject SplashPrefab;
    GameObject SplashInstance;

    GroundType gt;

	// Use this for initialization
	void Awake () {
        source = GetComponent<AudioSource>();
        audioPooler = GetComponent<AudioSourcePooler>();
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 4) //Layer 4 is Water
            if (canSplashWater)
            {
                // The int overload of Random.Range excludes its upper bound, so rng is 1 or 2 and
                // each splash clip plays about half the time.
                int rng = Random.Range(1, 3);
                if (rng == 1)
                {
                    PlayOneShot(source, audioPooler, SplashFootstep, AudioHandler.AudioType.SFX);
                }
                else if (rng == 2)
                {
                    PlayOneShot(source, audioPooler, SplashFootstep2, AudioHandler.AudioType.SFX);
                }
                SplashInstance = Instantiate(SplashPrefab);
                // Uses this object's x and z but the water object's y plus 0.01, so the splash
                // sits just above the water object's position.
                SplashInstance.transform.position = new Vector3(transform.position.x, other.transform.position.y + 0.01f, transform.position.z);
            }
    }

    void StrongFootInteractions(float FootprintDisplacement)
    {
        CheckUnderneath();
    }

	void FixedUpdate () {
        
	}

    void CheckUnderneath()
    {
        RaycastHit[] rhit;
        // Starts 1 unit above the object and casts 5 units down, reaching ground up to 4 units
        // below it.
        Vector3 origin = new Vector3(transform.position.x, transform.position.y + 1.0f, transform.position.z);
        rhit = Physics.RaycastAll(origin, Vector3.down, 5.0f);
        // RaycastAll returns hits in no guaranteed order, so when several hits carry a GroundType,
        // the last one in the array wins.
        for (int i = 0; i < rhit.Length; i++)
        {
            GroundType grtype = rhit[i].collider.GetComponent<GroundType>();
            if (grtype)
            {
                gt = grtype;
            }
        }
        // gt is never reset, so if this cast finds no GroundType, the previously found surface's
        // sound plays again.
        if (gt != null)
        {
            if (gt.type == GroundType.Property.Stone)
            {
                PlayOneShot(source, audioPooler, StoneFootstep, AudioHandler.AudioType.SFX);
            }
            else if (gt.type == GroundType.Property.Grass)
            {
                // Grass ground uses the SnowFootstep clip; any ground type other than these three
                // plays nothing.
                PlayOneShot(source, audioPooler, SnowFootstep, AudioHandler.AudioType.SFX);
            }
            else if (gt.type == GroundType.Property.Wood)
            {
                PlayOneShot(source, audioPooler, WoodFootstep, AudioHandler.AudioType.SFX);
            }
        }
    }

    void PlayOneShot(AudioSource src, AudioSourcePooler pooler, AudioClip clip, AudioHandler.AudioType audioType)
    {
        // A pooler on the same object takes priority; otherwise the clip plays through the single
        // cached AudioSource.
        if (pooler)
        {
            MainScr.audioHandler.PlayOneShot(src, pooler, clip, audioType, false, true, 0f);
        }
        else
        {
            MainScr.audioHandler.PlayOneShot(src, clip, audioType, false, true, 0f);
        }
    }

    void WaterInteractions()
    {

    }
}
