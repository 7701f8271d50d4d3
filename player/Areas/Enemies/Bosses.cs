using UnityEngine;

namespace Player
{
    /// <summary>
    /// Bosses as their arenas hold them: the marks they warp and spawn at, their attack prefabs
    /// shaped as their patterns read them, and the parts a scene keeps hidden until their time.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>A melee swing: a hitbox with its arcs as children, or a root holding the hitbox
        /// (first child) then the arcs.</summary>
        static GameObject Swing(string name, bool rootHit, int arcs)
        {
            GameObject hit = BossHit(name, new Vector3(0f, 1f, 1f), new Vector3(2f, 2f, 2f), 5, 15, 30);
            GameObject p = rootHit ? hit : Prefab(name);
            if (!rootHit) hit.transform.SetParent(p.transform, false);
            for (int i = 0; i < arcs; i++) Obj("Arc" + i, p.transform, new Vector3(0f, 1f, 0f), typeof(SpriteRenderer)).transform.localRotation = Quaternion.Euler(-30f, 0f, 0f);
            return p;
        }

        /// <summary>Poeme: three battle nodes and the arena middle, fifty attack slots, and her nine
        /// attacks (barrier shot, heavy shot, aimed shot with its explosion, three sword swings,
        /// ground lines, pillars and the ground wave).</summary>
        static void PoemeBehaviourParts(PoemeBehaviour p)
        {
            Vector3 at = p.transform.position;
            p.SpecificDeathEvent = true;
            p.Nodes = new GameObject[3];
            for (int i = 0; i < 3; i++) p.Nodes[i] = Obj("Node" + i, null, at + new Vector3(3f * i - 3f, 0f, 0f));
            p.MiddleScreenRef = Obj("MiddleScreen", null, at + new Vector3(-1.5f, 4f, 0f));
            p.Doors = new[] { Obj("Door", null, at + new Vector3(-8f, 0f, 0f)) };
            p.Doors[0].SetActive(false);
            p.PostCutscene = Obj("PostCutscene", null, at);
            foreach (GameObject g in new[] { p.PostCutscene, p.Phase2Particles, p.DeathFX }) g.SetActive(false);
            p.attack_obj_instance = new GameObject[50];

            GameObject barrier = BossHit("Barrier", Vector3.zero, new Vector3(0.5f, 0.5f, 4f), 0, 150, 155);
            Obj("Sprite", barrier.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().enabled = false;
            barrier.AddComponent<PoemeBarrierProjectile>().speed = 0.15f;

            GameObject shot = Prefab("AimedShot", typeof(BoxCollider), typeof(AudioSource));
            shot.GetComponent<BoxCollider>().isTrigger = true;
            PoemeProjectile pp = shot.AddComponent<PoemeProjectile>();
            pp.moveSpd = 0.3f;
            pp.delay = 5f;
            pp.DamageCollision = BossHit("Hit", Vector3.zero, new Vector3(0.6f, 0.6f, 4f), 0, 300, 305);
            pp.DamageCollision.transform.SetParent(shot.transform, false);
            pp.Explosion = BossHit("Explosion", Vector3.zero, new Vector3(3f, 3f, 4f), 0, 20, 25);
            pp.Explosion.transform.SetParent(shot.transform, false);
            pp.Explosion.SetActive(false);
            pp.ExplosionDamageCollision = pp.Explosion;

            p.attack_obj_prefab = new[] {
                barrier,
                BossHit("HeavyShot", new Vector3(1f, 0f, 0f), new Vector3(2f, 0.6f, 4f), 0, 60, 65),
                shot,
                Swing("SwordCombo", false, 1), Swing("SwordSlash", false, 1), Swing("QuickSlash", false, 1),
                BossHit("GroundLine", new Vector3(0f, 1f, 0f), new Vector3(0.8f, 2f, 4f), 0, 20, 25),
                BossHit("Pillar", new Vector3(0f, 2f, 0f), new Vector3(1f, 4f, 4f), 40, 60, 65),
                BossHit("GroundWave", new Vector3(0f, 0.5f, 0f), new Vector3(6f, 1f, 4f), 0, 10, 15) };
        }

        /// <summary>Lust: her three swings (a hitbox with three arcs), the burst, the landing, the
        /// vomit blobs, and the blood rain above her, off until she is below half health.</summary>
        static void LustBehaviourParts(LustBehaviour l)
        {
            l.SpecificDeathEvent = true;
            l.PreDeathFX.SetActive(false);
            l.DeathFX.SetActive(false);
            GameObject drop = BossHit("SkyDrop", Vector3.zero, new Vector3(0.6f, 0.6f, 4f), 0, 150, 155);
            drop.AddComponent<AudioSource>();
            drop.AddComponent<LustSkyVomit>();
            l.SkyVomit = Obj("SkyVomit", null, l.transform.position + new Vector3(0f, 10f, 0f));
            LustSkyVomitParent rain = l.SkyVomit.AddComponent<LustSkyVomitParent>();
            rain.prefab = drop;
            rain.frequency = 60f;
            l.SkyVomit.SetActive(false);

            GameObject vomit = Prefab("Vomit", typeof(BoxCollider));
            vomit.GetComponent<BoxCollider>().isTrigger = true;
            vomit.AddComponent<LustVomitAttack>().gravity = 0.005f;
            BossHit("Hit", Vector3.zero, new Vector3(1f, 1f, 4f), 0, 120, 125).transform.SetParent(vomit.transform, false);

            l.attack_obj_prefab = new[] {
                Swing("Melee1", true, 3), Swing("Melee2", true, 3), Swing("Melee3", true, 3),
                BossHit("AOE", new Vector3(0f, 1f, 0f), new Vector3(3f, 2f, 4f), 0, 15, 20),
                BossHit("Landing", new Vector3(0f, 0.5f, 0f), new Vector3(4f, 1f, 4f), 0, 10, 15),
                vomit };
        }

        /// <summary>Saora with her jellyfish floating above her (its shock and laser), her three
        /// swings, the ground slam and the laser she fires from her head.</summary>
        static void SaoraHumanBehaviourParts(SaoraHumanBehaviour s)
        {
            s.SpecificDeathEvent = true;
            s.pattern = 0; // the intro wakes her jellyfish
            s.attack_obj_instance = null;
            s.deathFX.SetActive(false);
            s.PostSaoraCut = Obj("PostSaoraCut", null, s.transform.position);
            s.PostSaoraCut.SetActive(false);
            s.HeadMesh.transform.localPosition = new Vector3(0f, 1.7f, 0f);
            SaoraJellyfishBehaviour j = s.Jellyfish;
            s.JellyfishObj = j.gameObject;
            j.transform.localPosition = new Vector3(0f, 5f, 0f);
            j.enemy = s;
            j.model = Obj("Model", j.transform, typeof(MeshRenderer));
            j.WarningFxPrefab = s.WarningFxPrefab;
            j.attack_obj_prefab = new[] {
                BossHit("Shock", Vector3.zero, new Vector3(3f, 3f, 4f), 20, 60, 80),
                BossHit("JellyLaser", new Vector3(0f, 6f, 0f), new Vector3(1f, 12f, 4f), 30, 70, 80) };

            GameObject laser = Prefab("Laser");
            BossHit("Beam", new Vector3(0f, 0f, 5f), new Vector3(1f, 1f, 10f), 20, 160, 170).transform.SetParent(laser.transform, false);
            s.attack_obj_prefab = new[] {
                BossHit("Melee1", new Vector3(0f, 1f, 1f), new Vector3(2f, 2f, 2f), 20, 30, 60),
                BossHit("Melee3", new Vector3(0f, 1f, 1f), new Vector3(3f, 2f, 2f), 20, 30, 60),
                BossHit("Melee2", new Vector3(0f, 1f, 1f), new Vector3(2f, 2f, 2f), 20, 30, 60),
                BossHit("Slam", new Vector3(0f, 0.5f, 0f), new Vector3(6f, 1f, 4f), 5, 15, 20),
                laser };
        }

        /// <summary>Amelia: her death sequence and the cutscene after it are her own, hidden until then;
        /// Minoria (MainScr.NPCMinoriaObj), who speaks at her death, waits hidden in the area.</summary>
        static void AmeliaBehaviourParts(AmeliaBehaviour a)
        {
            a.SpecificDeathEvent = true;
            a.attack_obj_instance = null;
            a.PostCutscene = Obj("PostCutscene", null, a.transform.position);
            a.PostCutscene.SetActive(false);
            HiddenNpc<MinoriaNPCProperties>("Minoria");
        }
    }
}
