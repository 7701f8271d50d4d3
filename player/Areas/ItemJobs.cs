using UnityEngine;

namespace Player
{
    /// <summary>
    /// Items: the player's item effects, the cast animations whose event (TriggerSpellUse) uses
    /// the selected item and the ground attacks' whose event (TriggerShockwave) flies the crescent
    /// slash when it is equipped; in ChurchA an item to pick up (ItemSparkle), the shopkeeper
    /// (HarinaNPC, whose first stock is shop 2) and silver coins to pay her with.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>Persistent: Platformer3D.itemPrefabs (the effects the item definitions spawn by
        /// index), the pre-cast effect, the cast states' clips with their use event and the ground
        /// attacks' with their crescent event; and the answer rows' select states, which the shop
        /// greys for items already held.</summary>
        static void ItemPersistent(Platformer3D p3d, DialogueManager dm)
        {
            GameObject row = dm.answerPrefab.prefab.gameObject;
            if (!row.GetComponent<MenuSelectState>()) { row.AddComponent<CanvasGroup>(); row.AddComponent<MenuSelectState>(); }
            p3d.preSpellFXprefab = Prefab("PreSpellFx", typeof(ParticleSystem), typeof(ParticleSelfDestroy));
            p3d.itemPrefabs = new GameObject[6];
            for (int i = 0; i < p3d.itemPrefabs.Length; i++) p3d.itemPrefabs[i] = Prefab("ItemFx" + i, typeof(ParticleSystem), typeof(ParticleSelfDestroy));
            Animator anim = p3d.GetComponent<Animator>();
            RuntimeAnimatorController rac = anim.runtimeAnimatorController ?? new RuntimeAnimatorController { name = "Player" };
            var clips = new System.Collections.Generic.List<AnimationClip>(rac.animationClips);
            foreach (string state in new[] { "PlayerQuickSpell", "PlayerAirSpell", "PlayerAttack1", "PlayerAttack1B", "PlayerAttack2", "PlayerAttack2B", "PlayerAttack4" })
            {
                var clip = new AnimationClip { name = state, length = 0.5f };
                clip.AddEvent(new AnimationEvent { functionName = state.EndsWith("Spell") ? "TriggerSpellUse" : "TriggerShockwave", time = 0.15f });
                clips.Add(clip);
            }
            rac.animationClips = clips.ToArray();
            anim.runtimeAnimatorController = rac;
        }

        static void ItemsA()
        {
            ItemPickup(new Vector3(16.6f, 0f, Z), "magdefbonus", 510);
            HarinaNPC h = Npc<HarinaNPC>("Harina", new Vector3(19.3f, 0f, Z), new Vector3(1.5f, 3f, 4f), "prompt_01");
            HarinaNPCProperties hp = h.gameObject.AddComponent<HarinaNPCProperties>();
            hp.model = h.ModelObj;
            hp.FaceInstance = Face("Face", hp.model.transform);
            hp.facingDirection = new Vector3(-1f, 0f, 0f); // the player is walked to her left to talk
            // With the coin by the spawn and ChurchC's, four: her first stock costs 3 and 1.
            SilverCoin(new Vector3(11.9f, 0f, Z), 401);
            SilverCoin(new Vector3(13.6f, 0f, Z), 402);
        }

        /// <summary>An item to pick up (Interact), gone for good once flag destroyFlag is set.</summary>
        static void ItemPickup(Vector3 pos, string item, int destroyFlag)
        {
            ItemSparkle s = Npc<ItemSparkle>("Item_" + item, pos, new Vector3(1f, 2f, 4f), "prompt_01");
            s.TreasureID = item;
            s.NotificationString = "itemname_" + item;
            s.DestroyFlag = destroyFlag;
            s.SparkleFxPrefab = SparkleFx("ItemSparkleFx");
        }

        /// <summary>A pickup's sparkle: its default and (hidden) vanish particles.</summary>
        static GameObject SparkleFx(string name)
        {
            GameObject fx = Prefab(name, typeof(ItemSparkleFXController));
            ItemSparkleFXController c = fx.GetComponent<ItemSparkleFXController>();
            c.DefaultFX = Obj("Default", fx.transform, typeof(ParticleSystem));
            c.VanishFX = Obj("Vanish", fx.transform, typeof(ParticleSystem));
            c.VanishFX.SetActive(false);
            return fx;
        }
    }
}
