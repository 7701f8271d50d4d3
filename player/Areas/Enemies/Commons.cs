using UnityEngine;

namespace Player
{
    /// <summary>
    /// The common enemies: the slug's slime spit, the ladybug's blast, the alraune's and the mage
    /// knight's seed shots.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>The slug as ChurchA holds it (Scenes.Slug): its mouth, and two SlugSlimeAttack slimes.</summary>
        static void SlugBehaviourParts(SlugBehaviour e)
        {
            e.vomitStep = 100f;
            e.attackSpawnObj.transform.localPosition = new Vector3(0.5f, 0.5f, 0f);
            SlugSlimes(e);
        }

        /// <summary>The slug's SlugSlimeAttack slimes, live until they land: the spit, its power cut so
        /// its arc lands about where the player stood, and the one left at its death, which stays put.</summary>
        static void SlugSlimes(SlugBehaviour e)
        {
            e.attack_obj_prefab2 = BossHit("SlugSlime", Vector3.zero, new Vector3(0.8f, 0.8f, 4f), 0, 90, 95);
            e.attack_obj_prefab2.AddComponent<SlugSlimeAttack>().powerReducer = 0.0035f;
            e.attack_obj_prefab3 = BossHit("SlugSlime2", Vector3.zero, new Vector3(0.8f, 0.8f, 4f), 0, 90, 95);
            e.attack_obj_prefab3.AddComponent<SlugSlimeAttack>();
        }

        /// <summary>The ladybug's blast, left where it stands (not turned to a side): a box around it.</summary>
        static void LadybugBehaviourParts(LadybugBehaviour e)
        {
            e.attackStep = 60f;
            e.attack_obj_prefab = BossHit("LadybugBlast", Vector3.zero, new Vector3(4f, 3f, 4f), 0, 20, 25);
        }

        /// <summary>The alraune's seed shot.</summary>
        static void AlrauneBehaviourParts(AlrauneBehaviour e)
        {
            e.attackStep = 20f;
            e.WeaponInstance.transform.localPosition = new Vector3(0.5f, 1.5f, 0f);
            e.attack_obj_prefab = AlrauneShot("AlrauneShot");
        }

        /// <summary>The mage knight's casts: from afar the seed shot, near a burst around it.</summary>
        static void MageKnightBehaviourParts(MageKnightBehaviour e)
        {
            e.attack_obj_prefab = AlrauneShot("MageShot");
            e.attack_obj_prefab2 = BossHit("MageBurst", Vector3.zero, new Vector3(4f, 3f, 4f), 0, 20, 25);
        }

        /// <summary>An AlrauneProjectile: a trigger flying to its target, its hitbox the first child, a
        /// trail effect, and a hidden hit effect it leaves where it lands.</summary>
        static GameObject AlrauneShot(string name)
        {
            GameObject p = Prefab(name, typeof(BoxCollider), typeof(AudioSource), typeof(AlrauneProjectile));
            p.GetComponent<BoxCollider>().isTrigger = true;
            AlrauneProjectile s = p.GetComponent<AlrauneProjectile>();
            s.DamageCollision = Obj("Damage", p.transform, typeof(BoxCollider), typeof(EnemyDamage));
            s.DamageCollision.GetComponent<BoxCollider>().isTrigger = true;
            EnemyDamage d = s.DamageCollision.GetComponent<EnemyDamage>();
            d.AttackDmg = 20;
            d.last_active_frame = d.last_melee_frame = 150;
            s.speed = 0.15f;
            s.ProjectileFx = new[] { Obj("Trail", p.transform, typeof(ParticleSystem)) };
            s.HitWallFX = Obj("HitWallFX", p.transform, typeof(ParticleSystem));
            s.HitWallFX.SetActive(false);
            return p;
        }
    }
}
