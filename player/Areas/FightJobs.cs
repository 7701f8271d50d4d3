using UnityEngine;

namespace Player
{
    /// <summary>
    /// Fighting: the player's melee hitboxes and shots, the parts a common enemy needs to see, reach and
    /// bleed, a gate in ChurchA to a boss arena, and the arena itself ("CellarE") with the boss
    /// Harina behind an ArenaTrigger.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>The attack prefabs the code flies as a PlayerBullet: the magic arrow (1), laser (10),
        /// devoir drop (14), crescent slashes (22, 25), Harina's item (27) and Poeme's drop (33).</summary>
        static readonly int[] Shots = { 1, 10, 14, 22, 25, 27, 33 };

        /// <summary>The player's attack prefabs (the combo and air attacks index up to 40) and death effect.</summary>
        static void PlayerAttacks(Platformer3D p3d)
        {
            p3d.attack_prefab = new GameObject[41];
            for (int i = 0; i < p3d.attack_prefab.Length; i++) p3d.attack_prefab[i] = System.Array.IndexOf(Shots, i) >= 0 ? Shot("Shot" + i) : Slash("Slash" + i);
            p3d.deathfxPrefab = Prefab("PlayerDeathFx", typeof(ParticleSystem));
        }

        /// <summary>A melee hitbox: SpawnAttack turns it ±90° about y, so its local z is the facing side;
        /// a kinematic body, so it meets the bodiless triggers it hits (the bell, a flying boss).</summary>
        static GameObject Slash(string name)
        {
            GameObject p = Prefab(name, typeof(BoxCollider), typeof(Rigidbody), typeof(PlayerDamage));
            p.GetComponent<Rigidbody>().isKinematic = true;
            BoxCollider bc = p.GetComponent<BoxCollider>();
            bc.isTrigger = true;
            bc.center = new Vector3(0f, 1f, 0.9f);
            bc.size = new Vector3(2f, 1.5f, 1.8f);
            PlayerDamage d = p.GetComponent<PlayerDamage>();
            d.PhysDmg = 10;
            d.stun_amt = 10f;
            d.first_active_frame = 2;
            d.last_active_frame = 8;
            d.death_frame = 16;
            GameObject arc = Obj("Arc", p.transform, typeof(MeshRenderer), typeof(SlashArcMesh));
            arc.GetComponent<MeshRenderer>().sharedMaterial = BlankMaterial("Arc");
            arc.GetComponent<SlashArcMesh>().lifetime = d.last_active_frame;
            return p;
        }

        /// <summary>A shot: a magic hitbox that PlayerBullet flies from initPos to finalPos, stopping on
        /// what it touches (a kinematic body, as the slash); its sprite is the first child (Harina's item
        /// flips it), a trail the second (the crescent slashes turn both).</summary>
        static GameObject Shot(string name)
        {
            GameObject p = Prefab(name, typeof(BoxCollider), typeof(Rigidbody), typeof(PlayerDamage), typeof(PlayerBullet));
            p.GetComponent<Rigidbody>().isKinematic = true;
            BoxCollider bc = p.GetComponent<BoxCollider>();
            bc.isTrigger = true;
            bc.size = new Vector3(1f, 1.5f, 1f);
            PlayerDamage d = p.GetComponent<PlayerDamage>();
            d.DmgType = PlayerDamage.DamageType.Magical;
            d.MagDmg = 10;
            d.stun_amt = 10f;
            d.last_active_frame = 60;
            d.death_frame = 75;
            PlayerBullet b = p.GetComponent<PlayerBullet>();
            b.moveSpd = 0.3f; // units per 60th of a second: the laser's 18 units in 60
            b.Spr = Obj("Sprite", p.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            Obj("Trail", p.transform);
            return p;
        }

        /// <summary>A common enemy's sight (HitboxConfirm alert and attack range), a contact hitbox
        /// reaching past its body, a hit effect, and its HP and stun bar (EnemyHealthBar, whose
        /// material takes _HPFill and _StunFill) above it.</summary>
        static void EnemySenses(CommonEnemy e)
        {
            e.HealthBarInstance = Obj("HealthBar", e.transform, new Vector3(0f, e.HealthBarHeight, 0f), typeof(MeshRenderer), typeof(EnemyHealthBar));
            e.HealthBarInstance.GetComponent<MeshRenderer>().sharedMaterial = BlankMaterial("HealthBar");
            Obj("AlertRange", e.transform, typeof(HitboxConfirm)).GetComponent<HitboxConfirm>().HitboxType = HitboxConfirm.Property.AlertRange;
            Obj("AttackRange", e.transform, typeof(HitboxConfirm)).GetComponent<HitboxConfirm>().HitboxType = HitboxConfirm.Property.AttackRange;
            EnemyDamage contact = e.GetComponentInChildren<EnemyDamage>();
            if (contact != null) contact.GetComponent<BoxCollider>().size = new Vector3(1.6f, 1f, 1f);
            e.HitFxPrefab = HitFx();
        }

        /// <summary>The hit effect CommonEnemy spawns: five particle systems, three for a killing hit, two lights.</summary>
        static GameObject HitFx()
        {
            GameObject p = Prefab("HitFx", typeof(HitFXSpawner));
            HitFXSpawner h = p.GetComponent<HitFXSpawner>();
            h.p = new ParticleSystem[5];
            for (int i = 0; i < 5; i++) h.p[i] = Obj("Hit" + i, p.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            h.deathp = new ParticleSystem[3];
            for (int i = 0; i < 3; i++) h.deathp[i] = Obj("Death" + i, p.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            h.notBlood = Obj("NotBlood", p.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            h.HitLightSprite = Obj("HitLight", p.transform, typeof(SpriteRenderer));
            h.DeathLightSprite = Obj("DeathLight", p.transform, typeof(SpriteRenderer));
            h.HitLightSprite.SetActive(false);
            h.DeathLightSprite.SetActive(false);
            return p;
        }

        /// <summary>A warp gate (talk, answer Yes) to a scene, arriving at pos there.</summary>
        static GameObject WarpGate(Vector3 pos, string scene, Vector3 arrive)
        {
            LibraryWarpNPC g = Npc<LibraryWarpNPC>("WarpGate", pos, new Vector3(2f, 3f, 4f), "prompt_01");
            g.customWarpGate = true;
            g.stringWarpLocation = "sys_dia14";
            g.sceneName = scene;
            g.warpPos = arrive;
            return g.gameObject;
        }

        static void BossGate(Vector3 pos) { WarpGate(pos, "CellarE", new Vector3(1.5f, 0f, Z)); }

        /// <summary>Harina's arena: walking past x = 5 closes the door behind the player and wakes the
        /// boss; her kill flag (58) opens it again and shows the gate back.</summary>
        static void HarinaArena()
        {
            Room("CellarE", 1, 1, "area_cellar");
            Obj("SpawnPoint", null, new Vector3(1.5f, 1f, Z));
            GameObject door = Solid("ArenaDoor", new Vector3(3f, 2f, Z), new Vector3(0.5f, 4f, 4f));
            door.SetActive(false);

            GameObject go = Obj("Harina", null, new Vector3(11f, 0.5f, Z), typeof(BoxCollider), typeof(Animator), typeof(AudioSource), typeof(HarinaBehaviour));
            GroundTrigger(go, new Vector3(1f, 2f, 4f));
            HarinaBehaviour h = go.GetComponent<HarinaBehaviour>();
            h.max_hp = 60f;
            h.max_stun = 30f;
            h.ModelObj = Obj("Model", go.transform, typeof(MeshRenderer));
            h.FaceInstance = Face("Face", h.ModelObj.transform);
            h.DeathFX = Obj("DeathFX", go.transform);
            ContactHitbox(h, 1f);
            h.WarpToLibrary = WarpGate(new Vector3(13f, 0f, Z), "ChurchA", new Vector3(23.5f, 0f, Z));
            HarinaBehaviourParts(h);
            h.NotificationIcon = BlankSprite("harina");
            h.HitFxPrefab = HitFx();
            h.DeathFxPrefab = Prefab("DeathFx", typeof(ParticleSystem));
            h.WarningFxPrefab = Prefab("WarningFx", typeof(ParticleSystem));
            h.soundPrefab = Prefab("Sound", typeof(AudioSource));
            h.MunnyPrefab = Prefab("Munny");

            GameObject t = Obj("Arena", null, new Vector3(5f, 0f, Z), typeof(BoxCollider));
            GroundTrigger(t, new Vector3(1f, 4f, 4f));
            ArenaTrigger a = t.AddComponent<ArenaTrigger>();
            a.Doors = new[] { door };
            a.EnemiesToAlert = new[] { go };
            a.deactivateFlag = 58;
            a.checks = new bool[4];
        }

        /// <summary>Harina's own parts, her warp points, laser and nine jail marks placed around her.</summary>
        static void HarinaBehaviourParts(HarinaBehaviour h)
        {
            Vector3 at = h.transform.position;
            h.flyingEnemy = true;
            h.SpecificDeathEvent = true; // her death pattern pays out and removes her, not CommonEnemy
            h.DoraSprite = Obj("Dora", h.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            h.DoraSprite.gameObject.SetActive(false);
            h.DeathFX.AddComponent<ParticleSystem>();
            h.DeathFX.SetActive(false);
            h.WarpToLibrary.SetActive(false);
            h.WarpPoints = new[] { Obj("WarpPoint0", null, at), Obj("WarpPoint1", null, at + new Vector3(-4f, 0f, 0f)) };
            h.LaserSpawnPos = Obj("LaserSpawn", null, at + new Vector3(4.5f, 0f, 0f));
            h.JailSpawnPos = new GameObject[9];
            for (int i = 0; i < 9; i++) h.JailSpawnPos[i] = Obj("Jail" + i, null, at + new Vector3(1.2f * i - 6.5f, i < 6 ? -1.5f : 8.5f, 0f));
            h.attackObjinstance = new GameObject[9];
            h.attack_obj_prefab = new[] {
                BossHit("FallingBlock", new Vector3(0f, -4f, 0f), new Vector3(1f, 5f, 30f), 30, 40, 45),
                BossHit("Laser", new Vector3(-8f, 0.5f, 0f), new Vector3(16f, 0.5f, 4f), 0, 170, 175),
                BossHit("ChestBurst", Vector3.zero, new Vector3(2f, 2f, 4f), 0, 10, 15),
                Projectile("Shot", 0.15f), Projectile("JailBlock", 0.1f) };
            h.BossDropPrefab = Prefab("HarinaDrop");
        }

        /// <summary>A boss attack object: an EnemyDamage box active between two frames, gone after the last.</summary>
        static GameObject BossHit(string name, Vector3 center, Vector3 size, int first, int last, int gone)
        {
            GameObject p = Prefab(name, typeof(BoxCollider), typeof(EnemyDamage));
            BoxCollider bc = p.GetComponent<BoxCollider>();
            bc.isTrigger = true;
            bc.center = center;
            bc.size = size;
            EnemyDamage d = p.GetComponent<EnemyDamage>();
            d.AttackDmg = 20;
            d.first_active_frame = first;
            d.last_active_frame = last;
            d.last_melee_frame = gone;
            return p;
        }

        /// <summary>A HarinaMegamanProjectile: a hitbox flying to its target, a sprite child first.</summary>
        static GameObject Projectile(string name, float speed)
        {
            GameObject p = BossHit(name, Vector3.zero, new Vector3(1f, 1f, 30f), 0, 150, 155);
            Obj("Sprite", p.transform, typeof(SpriteRenderer));
            HarinaMegamanProjectile m = p.AddComponent<HarinaMegamanProjectile>();
            m.speed = speed;
            m.FX = Obj("FX", p.transform, typeof(ParticleSystem));
            m.FX.SetActive(false);
            return p;
        }
    }
}
