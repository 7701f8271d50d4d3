using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>Devoir's arena: her sword swings (slashes 0, 3 and 4 hold a tilted arc child her
        /// code mirrors), eruptions, landing shockwave, chant blast and thrust; the backdash particles;
        /// and her NPC self, who speaks the fight's lines.</summary>
        static void DevoirBehaviourParts(DevoirBehaviour e) { e.attack_obj_prefab = DevoirParts(e, e.FXinstance6, e.FXinstance7); }

        /// <summary>The DLC Devoir's arena holds the same parts.</summary>
        static void DevoirDLCBehaviourParts(DevoirDLCBehaviour e) { e.attack_obj_prefab = DevoirParts(e, e.FXinstance6, e.FXinstance7); }

        static GameObject[] DevoirParts(CommonEnemy e, GameObject backdash1, GameObject backdash2)
        {
            e.SpecificDeathEvent = true; // her death pattern pays out and removes her
            backdash1.AddComponent<ParticleSystem>();
            backdash2.AddComponent<ParticleSystem>();
            HiddenNpc<DevoirNPCProperties>("DevoirNPC");
            GameObject[] a = {
                BossHit("Slash1", new Vector3(0f, 1f, 1.2f), new Vector3(4f, 2f, 2.4f), 0, 10, 20),
                BossHit("Eruption", new Vector3(0f, 1.5f, 0f), new Vector3(1f, 3f, 4f), 20, 30, 40),
                BossHit("Shockwave", new Vector3(0f, 0.5f, 0f), new Vector3(8f, 1f, 4f), 0, 10, 20),
                BossHit("Slash2", new Vector3(0f, 1f, 1.2f), new Vector3(4f, 2f, 2.4f), 0, 10, 20),
                BossHit("Slash3", new Vector3(0f, 1f, 1.5f), new Vector3(4f, 1f, 3f), 0, 15, 25),
                BossHit("ChantBlast", new Vector3(0f, 1f, 0f), new Vector3(8f, 4f, 4f), 0, 10, 30),
                BossHit("Thrust", new Vector3(0f, 1f, 1.5f), new Vector3(4f, 1f, 3f), 0, 20, 30),
                BossHit("Unused", Vector3.zero, Vector3.one, 0, 1, 2) };
            foreach (int i in new[] { 0, 3, 4 }) Obj("Arc", a[i].transform).transform.localRotation = Quaternion.Euler(30f, 0f, 0f);
            return a;
        }

        /// <summary>The serpent's shot (SnakeProjectile): a hitbox flying from where it spawns towards
        /// the player as it stood then, its visual a child.</summary>
        static GameObject SnakeShot(string name)
        {
            GameObject p = BossHit(name, Vector3.zero, new Vector3(1f, 1f, 4f), 0, 200, 205);
            p.AddComponent<MeshRenderer>();
            p.AddComponent<AudioSource>();
            SnakeProjectile s = p.AddComponent<SnakeProjectile>();
            s.VisualFx = Obj("Fx", p.transform, typeof(ParticleSystem));
            s.speed = 0.15f;
            return p;
        }

        /// <summary>The serpent flies on a SnakeNetwork (no CharacterController): its head rides four
        /// waypoint paths (0 idle, 1 to 3 per attack) around the arena, three body segments trailing it.</summary>
        static void SerpentBehaviourParts(SerpentBehaviour e)
        {
            Object.DestroyImmediate(e.GetComponent<CharacterController>());
            e.flyingEnemy = true;
            SnakeHandler sh = e.gameObject.AddComponent<SnakeHandler>();
            SnakeNetwork n = e.Network;
            n.transform.SetParent(null);
            n.transform.position = e.transform.position;
            sh.network = n;
            sh.speed = 2f;
            sh.childDistance = 1.5f;
            n.snakeBoss = sh;
            n.paths = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                n.paths[i] = Obj("Path" + i, n.transform);
                for (int k = 0; k < 6; k++)
                    Obj("Node" + k, n.paths[i].transform, new Vector3(Mathf.Cos(k * 1.2f + i) * (3f + i), 2f + Mathf.Sin(k * 1.2f + i) * 2f, 0f));
            }
            e.attack_obj_prefab[0] = SnakeShot("SerpentShot");
            sh.children = new SnakeHandler[3];
            for (int i = 0; i < 3; i++)
            {
                sh.children[i] = Obj("Segment" + i, n.transform, typeof(SnakeHandler)).GetComponent<SnakeHandler>();
                sh.children[i].network = n;
                sh.children[i].children = new SnakeHandler[0];
            }
        }
    }
}
