/*
 * Reacts to objects inside a water trigger. When the player enters or leaves, it plays a splash
 * sound and particle burst at the player's x position, and if FullHealPlayer is set it also
 * refills items, restores HP and SP and clears status effects. While a ThunderAttack overlaps the
 * water, it plays the electricity effect and spawns the electricity prefab at the water's starting
 * position. FixedUpdate then blocks another spawn for about one second of unpaused time.
 */
using UnityEngine;

public class WaterInteraction : MonoBehaviour
{
    public ParticleSystem SplashFX;
    AudioSource source;
    public AudioClip sfx;
    public bool FullHealPlayer;
    public GameObject ElectricityPrefab;
    GameObject ElectricityObj;
    public ParticleSystem ElectricityFX;
    bool Electrified;
    float step;
    public bool CanConductElectricity = true;
    MainScr m;
    Vector3 _pos;
    // Use this for initialization
    void Start()
    {
        // Cached once, so the electricity prefab always appears at the starting position even if
        // the water object moves later.
        _pos = transform.position;
        source = GetComponent<AudioSource>();
        m = MainScr.MainObj.GetComponent<MainScr>();
    }

    void Splash()
    {
        if (FullHealPlayer)
        {
            source.PlayOneShot(m.generalSFX[9], MainScr.sfxVolume * MainScr.masterVolume);
            GameData.inventory.RefillItems();
            MainScr.ItemHudObj.GetComponent<ItemHUD>().Refresh(0);
            Platformer3D.player_hp = Platformer3D.player_maxhp;
            Platformer3D.player_hp2 = Platformer3D.player_maxhp;
            Platformer3D.player_sp = Platformer3D.player_maxsp;
            Platformer3D.player_sp2 = Platformer3D.player_maxsp;
            Platformer3D.ClearStatusEffects();
        }

        MainScr.audioHandler.PlayOneShot(source, sfx, AudioHandler.AudioType.SFX, false, true, 5f);
        // The splash follows the player horizontally but keeps its own height, with z fixed at
        // -100.
        SplashFX.transform.position = new Vector3(Platformer3D.Platformer3DCurrentPos.x, SplashFX.transform.position.y, -100);
        SplashFX.Play();
    }

	void FixedUpdate () {
		if (!MainScr.isGlobalPaused()) 
        {
            if (Electrified) 
            {
                // Inside FixedUpdate, Time.deltaTime is the fixed step: at 0.02 s each step adds
                // 1.2, so step passes 60 after about 50 steps, about one second.
                step += 60 * Time.deltaTime;
                if (step > 60) 
                {
                    step = 0;
                    Electrified = false;
                }
            }
        }
	}

    void OnTriggerStay(Collider other)
    {
        if (other.GetComponent<ThunderAttack>() && CanConductElectricity)
            if (!Electrified)
            {
                ElectricityFX.Play();
                ElectricityObj = Instantiate(ElectricityPrefab);
                ElectricityObj.transform.position = _pos;
                Electrified = true;
            }
    }

    /// <summary>
    /// Entering and leaving both splash, so one pass through the water gives two splashes and, with
    /// FullHealPlayer, two heals.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if(other.GetComponent<PlayerScr>())
        {
            Splash();
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<PlayerScr>())
        {
            Splash();
        }
    }
}
