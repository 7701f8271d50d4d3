using UnityEngine;

namespace Player
{
    /// <summary>
    /// The thieves' hideout: the shield and knife thieves, the skeleton mini-boss, the boss Frikka
    /// with her geyser traps, and Gridelin with its cores.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>A melee swing: the attack box, its arc mesh first, tilted on x (the swing mirrors
        /// the tilt by facing); active from the first frame to last.</summary>
        static GameObject ThiefSwing(string name, int last)
        {
            GameObject p = BossHit(name, new Vector3(0f, 1f, 0.9f), new Vector3(1f, 1.5f, 1.8f), 0, last, last + 5);
            Obj("Arc", p.transform, typeof(MeshRenderer)).transform.localRotation = Quaternion.Euler(20f, 0f, 0f);
            return p;
        }

        /// <summary>A thrown knife (ThiefKnife) flying along x, its spinning model inside.</summary>
        static GameObject ThiefKnifeThrow(string name)
        {
            GameObject p = BossHit(name, Vector3.zero, new Vector3(0.6f, 0.3f, 4f), 0, 120, 125);
            p.AddComponent<AudioSource>();
            p.AddComponent<ThiefKnife>().model = Obj("Model", p.transform, typeof(MeshRenderer));
            return p;
        }

        /// <summary>Clips for the states whose end the behaviour hears through an AnimationEnd event.</summary>
        static void ThiefAnimationEnd(CommonEnemy e, params string[] states)
        {
            foreach (string state in states) ClipEvent(e, state, "AnimationEnd", 0.9f);
        }

        /// <summary>Shield thief: a slash whose arc is its first child; the slash clip ends the attack.</summary>
        static void ThiefShieldBehaviourParts(ThiefShieldBehaviour e)
        {
            e.attack_obj_prefab = ThiefSwing("ShieldSlash", 20);
            ThiefAnimationEnd(e, "SlashShield");
        }

        /// <summary>Knife thief: a slash, a thrown knife, and the poison cloud a mini-boss leaves,
        /// hidden until then; the slash clip ends the attack (a throw ends itself).</summary>
        static void ThiefKnifeBehaviourParts(ThiefKnifeBehaviour e)
        {
            e.attack_obj_prefab = ThiefSwing("KnifeSlash", 20);
            e.knife_obj_prefab = ThiefKnifeThrow("Knife");
            e.MinibossPoisonObj.SetActive(false);
            ThiefAnimationEnd(e, "SlashNoShield");
        }

        /// <summary>Skeleton mini-boss: asleep (invincible, contact box off) until its intro ends;
        /// two swings with arcs and a ground pound; ghosting on its body, a death effect shown at
        /// death; its death sequence is its own (SpecificDeathEvent until it ends).</summary>
        static void SkeletonBehaviourParts(SkeletonBehaviour e)
        {
            e.miniboss = true;
            e.invincible = true;
            e.SpecificDeathEvent = true;
            e.collisionDmg.GetComponent<BoxCollider>().enabled = false;
            e.attack_obj_prefab = new[] { ThiefSwing("SkeletonMelee", 20), ThiefSwing("SkeletonMelee2", 20), BossHit("GroundPound", new Vector3(0f, 0.5f, 0f), new Vector3(3f, 1f, 4f), 0, 15, 20) };
            e.deathFx = Obj("DeathFx", e.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            e.deathFx.gameObject.SetActive(false);
            GhostingCreate g = e.gameObject.AddComponent<GhostingCreate>();
            g.SkinnedRenderers = new[] { Obj("Body", e.ModelObj.transform, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>() };
            ThiefAnimationEnd(e, "Hurt (4)", "GroundPound (6)", "Melee2 (7)");
        }

        /// <summary>Frikka: two slashes with arcs, a thrust, a spinning knife, a coin that bursts or
        /// is disarmed, poison knives that stick and leak; her knife ghosts; two fire and two
        /// poison geysers; the death effect and the cutscene after it hidden; her death sequence
        /// is her own.</summary>
        static void FrikkaBehaviourParts(FrikkaBehaviour e)
        {
            e.SpecificDeathEvent = true;
            GameObject coin = Prefab("Coin", typeof(BoxCollider), typeof(FrikkaCoin));
            coin.GetComponent<BoxCollider>().isTrigger = true;
            FrikkaCoin c = coin.GetComponent<FrikkaCoin>();
            c.modelObj = Obj("Model", coin.transform, typeof(MeshRenderer));
            c.DisarmFX = Obj("DisarmFX", coin.transform, typeof(ParticleSystem));
            c.explosionObj = Obj("Explosion", coin.transform, typeof(BoxCollider), typeof(EnemyDamage));
            c.explosionObj.GetComponent<BoxCollider>().isTrigger = true;
            c.explosionObj.GetComponent<BoxCollider>().size = new Vector3(3f, 3f, 4f);
            EnemyDamage boom = c.explosionObj.GetComponent<EnemyDamage>();
            boom.AttackDmg = 20;
            boom.last_active_frame = 15;
            boom.last_melee_frame = 20;
            c.DisarmFX.SetActive(false);
            c.explosionObj.SetActive(false);
            GameObject poison = BossHit("PoisonKnife", Vector3.zero, new Vector3(0.6f, 0.3f, 4f), 0, 1500, 1500);
            poison.AddComponent<AudioSource>();
            FrikkaPoisonKnife k = poison.AddComponent<FrikkaPoisonKnife>();
            k.model = Obj("Model", poison.transform, typeof(MeshRenderer));
            k.warning = Obj("Warning", poison.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            k.poisonOBJ = Obj("Poison", poison.transform, typeof(BoxCollider), typeof(ParticleSystem), typeof(TriggerStatusEffect));
            k.poisonOBJ.GetComponent<BoxCollider>().isTrigger = true;
            k.poisonOBJ.GetComponent<TriggerStatusEffect>().type = StatusEffectType.POISON;
            k.poisonOBJ.SetActive(false);
            e.attack_obj_prefab = new[] { ThiefSwing("FrikkaSlash", 15), ThiefSwing("FrikkaSlash2", 15), BossHit("FrikkaThrust", new Vector3(0f, 1f, 1.5f), new Vector3(1f, 1f, 3f), 5, 60, 65), ThiefKnifeThrow("FrikkaKnife"), coin, poison };
            e.KnifeObj.AddComponent<GhostingCreate>();
            e.DeathFX.SetActive(false);
            e.PostCut = Obj("PostCut", null, e.transform.position);
            e.PostCut.SetActive(false);
            e.BossDropPrefab = Prefab("FrikkaDrop");
            e.fireTraps = new GeyserTrapController[2];
            e.poisonTraps = new GeyserTrapController[2];
            for (int i = 0; i < 4; i++)
            {
                GeyserTrapController t = Obj("Geyser" + i, null, e.transform.position + new Vector3(4f * i - 8f, 0f, 0f), typeof(GeyserTrapController)).GetComponent<GeyserTrapController>();
                t.warningObj = Obj("Warning", t.transform, typeof(ParticleSystem));
                t.eruptionObj = Obj("Eruption", t.transform, typeof(BoxCollider), typeof(EnemyDamage));
                GroundTrigger(t.eruptionObj, new Vector3(1f, 4f, 4f));
                EnemyDamage d = t.eruptionObj.GetComponent<EnemyDamage>();
                d.alwaysActive = d.active = true;
                d.AttackDmg = 15;
                if (i % 2 == 0) e.fireTraps[i / 2] = t; else e.poisonTraps[i / 2] = t;
            }
        }

        /// <summary>Gridelin: asleep and unhittable behind its barrier until the player comes near;
        /// the arena doors it shuts, the heal and attack cores, the two lanes its waves run from, a
        /// strike (its damage on the first child) and the lane wave; its death sequence is its own.</summary>
        static void GridelinBehaviourParts(GridelinBehaviour e)
        {
            Vector3 at = e.transform.position;
            e.invincible = e.peaceful = e.SpecificDeathEvent = true;
            e.GetComponent<BoxCollider>().enabled = false;
            e.deathFx.SetActive(false);
            e.ObjsToActivate = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                e.ObjsToActivate[i] = Obj("ArenaDoor" + i, null, at + new Vector3(i == 0 ? -9f : 6f, 2f, 0f), typeof(BoxCollider));
                e.ObjsToActivate[i].GetComponent<BoxCollider>().size = new Vector3(0.5f, 4f, 4f);
                e.ObjsToActivate[i].SetActive(false);
            }
            e.HealCore = Obj("HealCore", null, at + new Vector3(-4f, 3f, 0f));
            e.AtkCore = Obj("AtkCore", null, at + new Vector3(2f, 3f, 0f));
            e.PosRef1 = Obj("LaneLeft", null, at + new Vector3(-8f, 0.5f, 0f));
            e.PosRef2 = Obj("LaneRight", null, at + new Vector3(5f, 0.5f, 0f));
            e.attack_obj_prefab = Prefab("GridelinStrike");
            GameObject hit = Obj("Hit", e.attack_obj_prefab.transform, typeof(BoxCollider), typeof(EnemyDamage));
            hit.GetComponent<BoxCollider>().isTrigger = true;
            hit.GetComponent<BoxCollider>().size = new Vector3(1.5f, 3f, 30f);
            EnemyDamage d = hit.GetComponent<EnemyDamage>();
            d.AttackDmg = 20;
            d.last_active_frame = 20;
            d.last_melee_frame = 25;
            GameObject wave = BossHit("GridelinWave", Vector3.zero, new Vector3(1f, 1f, 4f), 0, 700, 700);
            wave.AddComponent<AudioSource>();
            wave.AddComponent<GridelinMovingAttack>().AttackFX = new[] { Obj("Fx", wave.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>() };
            e.attack_obj_prefab2 = wave;
        }

        /// <summary>A Gridelin core: the attack core, firing a homing shot every two seconds (21
        /// shots kept track of).</summary>
        static void GridelinCoreBehaviourParts(GridelinCoreBehaviour e)
        {
            e.AtkCore = true;
            e.attackStep = 120f;
            e.attack_obj_instance = new GameObject[21];
            GameObject shot = BossHit("CoreShot", Vector3.zero, new Vector3(0.5f, 0.5f, 4f), 0, 720, 900);
            shot.AddComponent<GridelinCoreProjectile>().DamageCollision = Obj("Damage", shot.transform);
            e.attack_obj_prefab = shot;
        }
    }
}
