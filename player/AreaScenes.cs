using UnityEngine;

namespace Player
{
    /// <summary>
    /// The area scenes: a room is a camera boundary box (SceneProperties and SceneExits on it, its
    /// position the room centre and its scale the room size, whole 16x9 map cells), a floor, walls
    /// and a SpawnPoint, then what the room holds. Solids stand at the player's depth, z = -100.
    /// </summary>
    public static partial class Scenes
    {
        const float Z = -100f;

        static void ChurchA()
        {
            Room("ChurchA", 2, 1, "area_church");
            Obj("SpawnPoint", null, new Vector3(1f, 1f, Z));
            TutorialPrompt(new Vector3(2f, 0f, Z), "keyconfig_jump", Controller.Keys.Jump);
            Note(new Vector3(4f, 0f, Z));
            SaveBell(new Vector3(7f, 0f, Z));
            LeverAndGate(new Vector3(10f, 0f, Z), new Vector3(30.5f, 7f, Z));
            HealingZoneAt(new Vector3(13f, 0f, Z));
            Moving(new Vector3(17f, 2.5f, Z));
            Slug(new Vector3(21f, 0f, Z));
            BossGate(new Vector3(23.5f, 0f, Z));
            LadderAt(new Vector3(26f, 0f, Z), 5f);
            Solid("Ledge", new Vector3(28.75f, 4.75f, Z), new Vector3(6.5f, 0.5f, 4f)); // over the ladder's top, so climbing off lands on it
            StatusZone("PoisonZone", new Vector3(28f, 5f, Z), StatusEffectType.POISON, 2.5f);
            StatusZone("SilenceZone", new Vector3(30f, 5f, Z), StatusEffectType.SILENCE, 3f);
            AchievementObjects();
            WorldA();
            DialogueA();
            ItemsA();
        }

        // ---- placed objects ----

        /// <summary>Common parts of a BaseNPC: a trigger box the player stands in to talk, and a model.</summary>
        static T Npc<T>(string name, Vector3 pos, Vector3 box, string prompt) where T : BaseNPC
        {
            GameObject go = Obj(name, null, pos, typeof(BoxCollider), typeof(Animator), typeof(AudioSource), typeof(T));
            go.layer = 2; // Ignore Raycast: an enemy's sight and reach pass through the talk box
            GroundTrigger(go, box);
            T npc = go.GetComponent<T>();
            npc.ModelObj = Obj("Model", go.transform, typeof(MeshRenderer));
            npc.promptString = prompt;
            npc.main = MainScr.MainObj;
            return npc;
        }

        /// <summary>A readable note: an NPC to talk to (Interact = Up) with two lines of text.</summary>
        static void Note(Vector3 pos) { Npc<BGNote1NPC>("Note", pos, new Vector3(2f, 2f, 4f), "prompt_01"); }

        /// <summary>The save bell: talking saves (SavePoint); hitting the bell swings it (BellSave).</summary>
        static void SaveBell(Vector3 pos)
        {
            SavePoint sp = Npc<SavePoint>("SavePoint", pos, new Vector3(2f, 3f, 4f), "prompt_02");
            GameObject bell = Obj("Bell", sp.transform, new Vector3(0f, 2.5f, 0f), typeof(BoxCollider), typeof(AudioSource), typeof(BellSave));
            bell.GetComponent<BoxCollider>().isTrigger = true;
            BellSave b = bell.GetComponent<BellSave>();
            b.hingeRigidbody = Obj("Hinge", bell.transform, typeof(Rigidbody)).GetComponent<Rigidbody>();
            b.audioSource = bell.GetComponent<AudioSource>();
            b.audioSource.clip = BlankClip("bell");
            b.HitFxPrefab = Prefab("BellHitFx", typeof(ParticleSystem));
        }

        /// <summary>A lever whose pull (event flag 500) raises a gate by switching it on.</summary>
        static void LeverAndGate(Vector3 pos, Vector3 gatePos)
        {
            Lever l = Npc<Lever>("Lever", pos, new Vector3(2f, 2f, 4f), "prompt_03");
            l.LeverObj = Obj("Handle", l.transform, new Vector3(0f, 1f, 0f), typeof(MeshRenderer));
            l.EventFlag = 500;
            l.GetComponent<AudioSource>().clip = BlankClip("lever");
            l.objToActivate = Solid("Gate", gatePos, new Vector3(1f, 4f, 4f));
            l.objToActivate.SetActive(false);
        }

        static void HealingZoneAt(Vector3 pos)
        {
            GameObject go = Obj("HealingZone", null, pos, typeof(BoxCollider), typeof(AudioSource));
            GroundTrigger(go, new Vector3(2f, 2f, 4f));
            go.AddComponent<HealingZone>().PlayerEffectInstance = Obj("HealFx", go.transform, typeof(ParticleSystem));
        }

        /// <summary>A zone giving the player a status effect for duration seconds once a second's
        /// build-up inside is reached (TriggerStatusEffect); standing for good, not a passing cloud.</summary>
        static void StatusZone(string name, Vector3 pos, StatusEffectType type, float duration)
        {
            GameObject go = Obj(name, null, pos, typeof(BoxCollider), typeof(ParticleSystem));
            GroundTrigger(go, new Vector3(1f, 2f, 4f));
            TriggerStatusEffect t = go.AddComponent<TriggerStatusEffect>();
            t.type = type;
            t.duration = duration;
            t.lifeTime = float.PositiveInfinity;
        }

        /// <summary>A platform going left and right (MovingPlatform carries what stands on it).</summary>
        static void Moving(Vector3 pos)
        {
            GameObject go = Solid("MovingPlatform", pos, new Vector3(3f, 0.5f, 4f));
            MovingPlatform m = go.AddComponent<MovingPlatform>();
            m.preScriptedMovement = ScriptedMovements.HorizontalOscillation;
            m.preScriptedSpeed = 0.05f; // units per 60th of a second
            m.preScriptedRadius = 3f;  // swing, units
        }

        /// <summary>A common enemy (SlugBehaviour on CommonEnemy) with its contact-damage hitbox; a
        /// prefab (its position left to who spawns it) when prefab.</summary>
        static GameObject Slug(Vector3 pos, bool prefab = false)
        {
            System.Type[] parts = { typeof(CharacterController), typeof(Animator), typeof(AudioSource), typeof(SlugBehaviour) };
            GameObject go = prefab ? Prefab("Slug", parts) : Obj("Slug", null, pos, parts);
            go.GetComponent<CharacterController>().height = 1f;
            go.GetComponent<CharacterController>().center = new Vector3(0f, 0.5f, 0f);
            SlugBehaviour e = go.GetComponent<SlugBehaviour>();
            e.ModelObj = Obj("Model", go.transform, typeof(MeshRenderer));
            e.max_hp = 40f;
            e.max_stun = 20f;
            e.money = 20f;
            e.vomitStep = 100f;
            ContactHitbox(e, 0.5f);
            e.attackSpawnObj = Obj("Mouth", go.transform, new Vector3(0.5f, 0.5f, 0f));
            e.attack_obj_prefab = EnemyAttackPrefab("SlugBite");
            SlugSlimes(e);
            e.MunnyPrefab = Prefab("Munny");
            e.HitFxPrefab = Prefab("HitFx", typeof(ParticleSystem));
            e.DeathFxPrefab = Prefab("DeathFx", typeof(ParticleSystem));
            e.WarningFxPrefab = Prefab("WarningFx", typeof(ParticleSystem));
            e.soundPrefab = Prefab("Sound", typeof(AudioSource));
            EnemySenses(e);
            AnimationEnds(e);
            return go;
        }

        /// <summary>An enemy's contact hitbox, always live, its centre at height y, beside the body box
        /// (AntiDamageCollision) that keeps it from hurting an attacking player.</summary>
        static EnemyDamage ContactHitbox(CommonEnemy e, float y)
        {
            GroundTrigger(Obj("AntiDamage", e.transform, typeof(BoxCollider), typeof(AntiDamageCollision)), new Vector3(1f, 2f * y, 4f));
            GameObject hit = Obj("Hitbox", e.transform, typeof(BoxCollider), typeof(EnemyDamage));
            hit.GetComponent<BoxCollider>().isTrigger = true;
            hit.GetComponent<BoxCollider>().center = new Vector3(0f, y, 0f);
            EnemyDamage d = hit.GetComponent<EnemyDamage>();
            d.enemy = e;
            d.collisionDmg = d.alwaysActive = d.active = true;
            d.AttackDmg = 20;
            return d;
        }

        /// <summary>An enemy's melee attack prefab: a box ahead of the enemy (its local z, which the
        /// behaviours turn to the side it faces), live from frame 0 to 20, gone at 25.</summary>
        static GameObject EnemyAttackPrefab(string name)
        {
            return BossHit(name, new Vector3(0f, 1f, 1f), new Vector3(2f, 2f, 2f), 0, 20, 25);
        }

        /// <summary>A ladder of the given height: its trigger box, and LadderTriggers at its bottom and top.</summary>
        static void LadderAt(Vector3 pos, float height)
        {
            GameObject go = Obj("Ladder", null, pos, typeof(BoxCollider));
            GroundTrigger(go, new Vector3(1f, height, 4f));
            Ladder l = go.AddComponent<Ladder>();
            l.height = height;
            l.bottom = Obj("Bottom", go.transform, Vector3.zero, typeof(BoxCollider), typeof(LadderTrigger)).GetComponent<LadderTrigger>();
            l.top = Obj("Top", go.transform, new Vector3(0f, height, 0f), typeof(BoxCollider), typeof(LadderTrigger)).GetComponent<LadderTrigger>();
            l.bottom.GetComponent<BoxCollider>().isTrigger = l.top.GetComponent<BoxCollider>().isTrigger = true;
        }

        static void ChurchC()
        {
            Room("ChurchC", 1, 1, "area_church");
            Obj("SpawnPoint", null, new Vector3(2f, 1f, Z));
            WorldC();
            SilverCoin(new Vector3(14.5f, 0f, Z), 403);
        }

        /// <summary>The boundary box of a room of w by h map cells with its lower-left corner at the
        /// origin, a floor along its bottom and walls at its sides.</summary>
        static void Room(string name, int w, int h, string areaName)
        {
            Vector2 cell = MainScr.AreaGridSize;
            float width = w * cell.x, height = h * cell.y;
            GameObject b = Obj("CameraBoundary", null, new Vector3(width / 2, height / 2, 0f), typeof(SceneExits), typeof(SceneProperties));
            b.transform.localScale = new Vector3(width, height, 1f);
            SceneProperties sp = b.GetComponent<SceneProperties>();
            sp.areaName = areaName;
            Solid("Floor", new Vector3(width / 2, -0.5f, Z), new Vector3(width + 2f, 1f, 10f));
            Solid("WallL", new Vector3(-0.5f, height / 2, Z), new Vector3(1f, height + 2f, 10f));
            Solid("WallR", new Vector3(width + 0.5f, height / 2, Z), new Vector3(1f, height + 2f, 10f));
        }

        /// <summary>A solid box (collider of the given size) with a blank renderer.</summary>
        static GameObject Solid(string name, Vector3 pos, Vector3 size)
        {
            GameObject go = Obj(name, null, pos, typeof(BoxCollider), typeof(MeshRenderer));
            go.GetComponent<BoxCollider>().size = size;
            go.GetComponent<MeshRenderer>().sharedMaterial = BlankMaterial(name);
            return go;
        }
    }
}
