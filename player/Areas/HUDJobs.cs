using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Player
{
    /// <summary>
    /// The HUD's status panel (HP, SP and ink bars, HP text, charge bar, coin count, silence mark,
    /// arrow count) and the item HUD, each shown and hidden by the HUD display setting (HUDRender);
    /// the "+N ink" pop-up over the player; the debug overlay's frame rate text (FrameRateCounter);
    /// the player's light. In ChurchA a tutorial message prompt
    /// at the spawn point.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>Persistent. The bars' fills, markers and labels are the Images and Texts Fill gives
        /// their unset fields.</summary>
        static void HUDPersistent(GameObject hud, Platformer3D p3d)
        {
            Transform status = UI("Status", hud.transform, typeof(CanvasGroup), typeof(HUDRender)).transform;
            UI("HPBar", status, typeof(PlayerHPBar));
            UI("SPBar", status, typeof(PlayerSPBar));
            UI("XPBar", status, typeof(PlayerXPBar));
            UI("ChargeBar", status, typeof(PlayerChargeBar));
            UI("HP", status, typeof(Text), typeof(PlayerHPDisplay)).GetComponent<PlayerHPDisplay>().ShowHP = true;
            UI("SilverCoins", status, typeof(Text), typeof(SilverCoinDisplay));
            UI("Arrows", status, typeof(Text), typeof(ArrowDisplay));
            UI("Silenced", status, typeof(Image), typeof(SilencedIndicator));
            GameObject items = hud.GetComponentInChildren<ItemHUD>().gameObject;
            items.AddComponent<HUDRender>();
            hud.AddComponent<EquipmentHUDScaler>().scaledObjects = new[] { items };
            GameObject ink = UI("InkCollectText", hud.transform, typeof(TextMeshProUGUI), typeof(UICompFollowObject), typeof(InkCollectText));
            ink.GetComponent<UICompFollowObject>().target = p3d.gameObject;
            hud.GetComponent<HUDMain>().inkCollectText = ink.GetComponent<InkCollectText>();
            UI("FrameRateCounter", hud.transform, typeof(Text), typeof(FrameRateCounter)); // shows only in a debug build
            // The light behind the player: eases back onto it when a ladder moves the player at once.
            CharacterSpriteLightController light = Obj("Light", p3d.transform, typeof(SpriteRenderer), typeof(CharacterSpriteLightController)).GetComponent<CharacterSpriteLightController>();
            light.useLerping = true;
            light.HideAreaNumber = -1;
            p3d.lightController = light;
        }

        /// <summary>A trigger box whose touch shows the HUD's tutorial message for a key.</summary>
        static void TutorialPrompt(Vector3 pos, string text, Controller.Keys key)
        {
            GameObject go = Obj("TutorialPrompt", null, pos, typeof(BoxCollider));
            go.layer = 2; // Ignore Raycast: an enemy's sight and reach pass through it
            GroundTrigger(go, new Vector3(2f, 3f, 4f));
            TutorialMessagePrompt t = go.AddComponent<TutorialMessagePrompt>();
            t.text = text;
            t.key = key;
        }
    }
}
