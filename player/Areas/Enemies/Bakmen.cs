using UnityEngine;

namespace Player
{
    /// <summary>
    /// The bakmen and their kin: the bomb throwers (and their BakmanBomb), the hidden assassin with
    /// its three-hit combo, the big sproutling's punches with walk curves, and the archer frog's arrow.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>A bomb thrower's bomb in hand (a bare model) and the thrown BakmanBomb.</summary>
        static void BombBakmanBehaviourParts(BombBakmanBehaviour e)
        {
            e.attack_decoy_prefab = Prefab("BombDecoy", typeof(MeshRenderer));
            e.attack_obj_prefab = BakmanBombPrefab("Bomb");
            ClipEvent(e, "Bakman Throw (2)", "AnimationEnd", 1.2f);
        }

        /// <summary>As the bomb bakman, with the thief's throw clip.</summary>
        static void ThiefBombBehaviourParts(ThiefBombBehaviour e)
        {
            e.attack_decoy_prefab = Prefab("BombDecoy", typeof(MeshRenderer));
            e.attack_obj_prefab = BakmanBombPrefab("Bomb");
            ClipEvent(e, "Throw", "AnimationEnd", 1.2f);
        }

        /// <summary>A thrown BakmanBomb: from its z of -105 its trigger reaches the floor but not the
        /// bodies at z = -100, so it bursts where it lands, into an explosion hitbox deep enough to
        /// reach them, a light and smoke; a kinematic body, so the floor's box, bodiless, meets it.</summary>
        static GameObject BakmanBombPrefab(string name)
        {
            GameObject p = Prefab(name, typeof(BoxCollider), typeof(AudioSource), typeof(Rigidbody), typeof(BakmanBomb));
            p.GetComponent<Rigidbody>().isKinematic = true;
            BoxCollider bc = p.GetComponent<BoxCollider>();
            bc.isTrigger = true;
            bc.size = new Vector3(0.6f, 0.6f, 5f);
            BakmanBomb b = p.GetComponent<BakmanBomb>();
            b.projectile = true;
            b.displayHealthBar = false;
            b.powerReducer = 0.0018f; // its aim counts the 5 units between its depth and the player's, so it lands about 2 ahead
            b.Model = Obj("Model", p.transform, typeof(MeshRenderer)).transform;
            b.DisarmFX = Obj("DisarmFX", p.transform, typeof(ParticleSystem));
            b.DisarmFX.SetActive(false);
            b.explosion_p = BossHit(name + "Explosion", Vector3.zero, new Vector3(2.5f, 2.5f, 12f), 0, 10, 30);
            b.explosionLight = Prefab(name + "Light", typeof(Light));
            b.smokeP = Prefab(name + "Smoke", typeof(ParticleSystem));
            b.soundPrefab2 = b.soundPrefab = Prefab("Sound", typeof(AudioSource));
            b.HitFxPrefab = HitFx();
            return p;
        }

        /// <summary>The assassin: spawn effects hidden until it appears, three combo hits of three
        /// slash arcs each, three empty slots for their instances, and the combo and hurt clips'
        /// ends.</summary>
        static void AssassinBakmanBehaviourParts(AssassinBakmanBehaviour e)
        {
            e.anim = e.GetComponent<Animator>();
            e.lightSpr.SetActive(false);
            e.spawnParticle.SetActive(false);
            e.attack_obj_instance = new GameObject[3];
            e.attack_obj_prefab = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                e.attack_obj_prefab[i] = BossHit("AssassinHit" + i, new Vector3(0f, 1f, 1f), new Vector3(2f, 1.5f, 2f), 2, 10, 20);
                for (int j = 0; j < 3; j++) Obj("Arc" + j, e.attack_obj_prefab[i].transform);
            }
            ClipEvent(e, "Melee Combo (8)", "AnimationEnd", 2.8f);
            ClipEvent(e, "Bakman Hurt (4)", "AnimationEnd", 0.5f);
        }

        /// <summary>The big sproutling: its walk curve (AnimMovement) on the body, started by its Move
        /// clip, a punch and a charged punch with their dust, a hidden death effect, and its own death
        /// sequence (SpecificDeathEvent).</summary>
        static void BigSproutlingBehaviourParts(BigSproutlingBehaviour e)
        {
            e.animMovement = e.gameObject.AddComponent<AnimMovement>();
            e.SpecificDeathEvent = true;
            e.DeathFX.SetActive(false);
            e.attack_obj_prefab = new[] {
                BossHit("Punch", new Vector3(0f, 1f, 1.5f), new Vector3(2f, 2f, 3f), 10, 20, 40),
                BossHit("ChargedPunch", new Vector3(0f, 1f, 2f), new Vector3(2f, 2f, 4f), 60, 75, 100) };
            e.punchFx = new[] { Obj("PunchFx", e.ModelObj.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>() };
            ClipEvent(e, "Move", "Move", 0f);
            ClipEvent(e, "Move", "Shake", 0.5f);
            ClipEvent(e, "Punch", "PunchFX", 0.3f);
            ClipEvent(e, "PunchCharge", "PunchFX", 1.2f);
        }

        /// <summary>The archer frog: its bow hand ahead of it on the model (so the arrow leaves clear of
        /// its body), the FrogArrow, a hitbox live until it sticks with its mesh as first child, and
        /// the clips that return it to idle.</summary>
        static void FrogBowBehaviourParts(FrogBowBehaviour e)
        {
            GameObject p = Prefab("FrogArrow", typeof(BoxCollider), typeof(AudioSource), typeof(EnemyDamage));
            BoxCollider bc = p.GetComponent<BoxCollider>();
            bc.isTrigger = true;
            bc.size = new Vector3(0.8f, 0.5f, 6f);
            EnemyDamage d = p.GetComponent<EnemyDamage>();
            d.AttackDmg = 20;
            d.alwaysActive = d.active = true;
            Obj("Mesh", p.transform, typeof(MeshRenderer));
            p.AddComponent<FrogArrow>().speed = 0.2f;
            e.attack_obj_prefab = p;
            e.WpnHand.transform.SetParent(e.ModelObj.transform, false);
            e.WpnHand.transform.localPosition = new Vector3(1f, 0f, 0f); // the shot flies at its aim's height, 1.9 up
            e.decoyArrow.transform.SetParent(e.WpnHand.transform, false);
            ClipEvent(e, "Attack (2)", "AnimationEnd", 1f);
            ClipEvent(e, "Hurt (4)", "AnimationEnd", 0.5f);
        }
    }
}
