using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Any enemy or boss behaviour as an area holds it: a body with a model and face, a contact
    /// hitbox, its senses, the common prefabs, and the parts and attack prefabs its own fields name;
    /// an arena trigger at the player's side wakes it.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>Places an enemy with the given behaviour at pos in the loaded area, woken by an
        /// arena at wake. The object is built inactive and switched on once wired, as a scene loads.</summary>
        public static CommonEnemy Enemy(Type behaviour, Vector3 pos, Vector3 wake)
        {
            made.Clear();
            GameObject go = Obj(behaviour.Name, null, pos, typeof(CharacterController), typeof(BoxCollider), typeof(Animator), typeof(AudioSource));
            go.SetActive(false);
            go.GetComponent<CharacterController>().center = new Vector3(0f, 1f, 0f);
            GroundTrigger(go, new Vector3(1f, 2f, 4f));
            CommonEnemy e = (CommonEnemy)go.AddComponent(behaviour);
            e.ModelObj = Obj("Model", go.transform, typeof(MeshRenderer));
            e.max_hp = 60f;
            e.max_stun = 20f;
            e.money = 10f;
            e.collisionDmg = ContactHitbox(e, 1f);
            e.MunnyPrefab = Prefab("Munny");
            e.DeathFxPrefab = Prefab("DeathFx", typeof(ParticleSystem));
            e.WarningFxPrefab = Prefab("WarningFx", typeof(ParticleSystem));
            e.soundPrefab = Prefab("Sound", typeof(AudioSource));
            EnemySenses(e);
            for (Type t = behaviour; t != typeof(CommonEnemy); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) Part(e, f);
            // What a behaviour needs beyond the common parts: a builder named after it, where there is one.
            typeof(Scenes).GetMethod(behaviour.Name + "Parts", BindingFlags.Static | BindingFlags.NonPublic)?.Invoke(null, new object[] { e });
            AnimationEnds(e);

            GameObject a = Obj("Arena", null, wake, typeof(BoxCollider));
            a.layer = 2; // Ignore Raycast: the enemy's sight passes through it
            a.SetActive(false);
            GroundTrigger(a, new Vector3(2f, 4f, 4f));
            ArenaTrigger arena = a.AddComponent<ArenaTrigger>();
            arena.Doors = new GameObject[0];
            arena.EnemiesToAlert = new[] { go };
            arena.checks = new bool[4];
            FillMade();
            go.SetActive(true);
            a.SetActive(true);
            return e;
        }

        /// <summary>A character's NPC self, who speaks in a boss's fight (its Awake names it to MainScr),
        /// hidden below the area; its face gets its defaults before it wakes.</summary>
        static void HiddenNpc<T>(string name) where T : BaseNPCProperties
        {
            GameObject go = Obj(name, null, new Vector3(0f, -1000f, Z), typeof(Animator), typeof(AudioSource));
            go.SetActive(false);
            T p = go.AddComponent<T>();
            p.model = Obj("Model", go.transform);
            p.FaceInstance = Face("Face", p.model.transform);
            Fill(p.FaceInstance.GetComponent<FaceAnimation>(), 0);
            go.SetActive(true);
        }

        /// <summary>An event (function at time s) on the clip of an animator state of the enemy.</summary>
        static void ClipEvent(CommonEnemy e, string state, string function, float time)
        {
            Animator anim = e.GetComponent<Animator>();
            RuntimeAnimatorController rac = anim.runtimeAnimatorController ?? new RuntimeAnimatorController { name = e.name };
            AnimationClip clip = Array.Find(rac.animationClips, c => c.name == state);
            if (clip == null)
            {
                clip = new AnimationClip { name = state };
                var clips = new List<AnimationClip>(rac.animationClips) { clip };
                rac.animationClips = clips.ToArray();
            }
            clip.AddEvent(new AnimationEvent { functionName = function, time = time });
            anim.runtimeAnimatorController = rac;
        }

        /// <summary>An AnimationEnd event at the end of each clip the behaviour plays by name (the
        /// strings its own methods load), where it hears AnimationEnd and no builder gave that clip
        /// events; idle, walk and run clips loop and have none.</summary>
        static void AnimationEnds(CommonEnemy e)
        {
            Type t = e.GetType();
            if (t.GetMethod("AnimationEnd", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) == null) return;
            RuntimeAnimatorController rac = e.GetComponent<Animator>().runtimeAnimatorController;
            var done = new HashSet<string>(Array.ConvertAll(rac?.animationClips ?? new AnimationClip[0], c => c.name));
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                byte[] il = m.GetMethodBody()?.GetILAsByteArray() ?? new byte[0];
                for (int i = 0; i + 4 < il.Length; i++)
                {
                    if (il[i] != 0x72 || il[i + 4] != 0x70) continue; // ldstr, a token of the string heap
                    string state = m.Module.ResolveString(BitConverter.ToInt32(il, i + 1));
                    bool loops = state.Contains("Idle") || state.Contains("Run") || state.IndexOf("walk", StringComparison.OrdinalIgnoreCase) >= 0;
                    if (!loops && done.Add(state)) ClipEvent(e, state, "AnimationEnd", 1f);
                }
            }
        }

        /// <summary>An enemy's attack prefab: a hitbox with its slash arc, tilted, as the first child.</summary>
        static GameObject EnemySlash(string name)
        {
            GameObject p = EnemyAttackPrefab(name);
            Obj("Arc", p.transform).transform.localRotation = Quaternion.Euler(30f, 0f, 0f);
            return p;
        }

        /// <summary>An unset object field of a behaviour: a prefab field gets an attack prefab, a
        /// prefab array eight, a face a face, any other object or project component a child of the body.</summary>
        static void Part(CommonEnemy e, FieldInfo f)
        {
            bool prefab = f.Name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
            if (f.FieldType == typeof(GameObject) && f.Name == "FaceInstance")
                f.SetValue(e, Face(f.Name, e.ModelObj.transform).AddComponent<TextureSwap>().gameObject);
            else if (f.FieldType == typeof(GameObject) && (GameObject)f.GetValue(e) == null)
                f.SetValue(e, prefab ? EnemySlash(f.Name) : Obj(f.Name, e.transform));
            else if (typeof(MonoBehaviour).IsAssignableFrom(f.FieldType) && f.FieldType.Assembly == typeof(MainScr).Assembly && (Component)f.GetValue(e) == null)
                f.SetValue(e, Obj(f.Name, e.transform, f.FieldType).GetComponent(f.FieldType));
            else if (f.FieldType == typeof(GameObject[]) && f.GetValue(e) == null)
            {
                GameObject[] parts = new GameObject[prefab ? 8 : 4];
                for (int i = 0; i < parts.Length; i++) parts[i] = prefab ? EnemySlash(f.Name + i) : Obj(f.Name + i, e.transform);
                f.SetValue(e, parts);
            }
        }
    }
}
