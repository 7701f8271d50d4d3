/*
 * Central HUD helper that supplies icon sprites for gamepad buttons, keyboard keys and items, and
 * spawns floating text labels. Awake builds the lookup tables and caches the child HUDRender
 * components, so every lookup here expects Awake to have run. CreateTextFX instantiates the label
 * prefab and sets its fields straight away, before the label's own Start reads them. The
 * colour-coded wrappers at the end all route through it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class HUDMain : MonoBehaviour {
    public RectTransform canvasRect;
    public GameObject textPrefab;
    public GameObject parentObj;
    public SpriteStruct[] buttonIcons;
    public SpriteStruct[] buttonIconsNX;
    public SpriteStruct[] keyboardIcons;

    public bool displayDamageNumbers = true;

    public bool useNXIcons = false;

    public Dictionary<Controller.GamePadButtons, string> buttonPairs;

    public SpriteStruct[] itemSprites;
    public Dictionary<string, Sprite> spriteDictionary;

    public TutorialMessage tutorialMessage;

    public InkCollectText inkCollectText;

    void Awake()
    {
        // Keys are lowercased and the first sprite for a name wins, so later entries that differ
        // only in case are dropped.
        spriteDictionary = new Dictionary<string, Sprite>();
        foreach(SpriteStruct a in itemSprites)
        {
            if (!spriteDictionary.ContainsKey(a.name.ToLower()))
            {
                spriteDictionary.Add(a.name.ToLower(), a.sprite);
            }
        }
        // Maps each pad button to the icon name looked up in buttonIcons or buttonIconsNX. Buttons
        // missing from this table yield no sprite.
        buttonPairs = new Dictionary<Controller.GamePadButtons, string>();
        buttonPairs.Add(Controller.GamePadButtons.DPadUp, "up");
        buttonPairs.Add(Controller.GamePadButtons.DPadDown, "down");
        buttonPairs.Add(Controller.GamePadButtons.DPadLeft, "left");
        buttonPairs.Add(Controller.GamePadButtons.DPadRight, "right");
        buttonPairs.Add(Controller.GamePadButtons.LeftShoulder, "l1");
        buttonPairs.Add(Controller.GamePadButtons.RightShoulder, "r1");
        buttonPairs.Add(Controller.GamePadButtons.LeftTrigger, "l2");
        buttonPairs.Add(Controller.GamePadButtons.RightTrigger, "r2");
        buttonPairs.Add(Controller.GamePadButtons.LeftStick, "l3");
        buttonPairs.Add(Controller.GamePadButtons.RightStick, "r3");
        buttonPairs.Add(Controller.GamePadButtons.A, "cross");
        buttonPairs.Add(Controller.GamePadButtons.B, "circle");
        buttonPairs.Add(Controller.GamePadButtons.X, "square");
        buttonPairs.Add(Controller.GamePadButtons.Y, "triangle");
        buttonPairs.Add(Controller.GamePadButtons.Start, "start");
        buttonPairs.Add(Controller.GamePadButtons.Back, "select");

        // Captured once, so HUDRender children added later are not reached by ResetHUDTimer.
        hudRenders = GetComponentsInChildren<HUDRender>();

    }

    public Sprite GetInputButtonSprite(Controller.GamePadButtons button)
    {
        if (buttonPairs.ContainsKey(button))
        {
            return GetInputSprite(buttonPairs[button]);
        }
        return null;
    }

    public Sprite GetInputKeyboardSprite(int type)
    {
        // Any type other than 1 falls back to the normal-width key. The first matching entry is
        // returned, or null if there is none.
        string name = "normal";
        if (type == 1)
        {
            name = "wide";
        }
        for (int i = 0; i < keyboardIcons.Length; i++)
        {
            SpriteStruct ss = keyboardIcons[i];
            if (ss.name == name)
            {
                return ss.sprite;
            }
        }
        return null;
    }

    public Sprite GetInputKeyboardSprite(KeyCode kc)
    {
        string keyString = GetInputKeyboardText(kc);
        int type = 0;
        // Labels longer than three characters get the wide key: "Tab" stays normal, while a
        // five-letter label goes wide. GetInputKeyboardSize uses the same threshold, so the sprite
        // and the size agree.
        if (keyString.Length > 3)
        {
            type = 1;
        }
        return GetInputKeyboardSprite(type);
    }

    public string GetInputKeyboardText(KeyCode kc)
    {
        string keyString = kc.ToString();
        // A configured display string replaces the enum name when one exists for this key.
        if (KeyConfigController.keyStrings.ContainsKey(kc))
        {
            keyString = KeyConfigController.keyStrings[kc];
        }
        return keyString;
    }

    public Vector2 GetInputKeyboardSize(KeyCode kc)
    {
        string keyString = GetInputKeyboardText(kc);
        Vector2 size = new Vector2(48f, 48f);
        if (keyString.Length > 3)
        {
            size = new Vector2(117.6f, 48f);
        }
        return size;
    }

    /// <summary>
    /// The lookup is case-insensitive to match the lowercased keys; a null name throws on ToLower.
    /// </summary>
    public Sprite GetSprite(string name)
    {
        if (spriteDictionary.ContainsKey(name.ToLower()))
        {
            return spriteDictionary[name.ToLower()];
        }
        return null;
    }

    private HUDRender[] hudRenders;

    public void CreateTextFX(string text, GameObject targetObj, Vector3 targetPos, float timer = -1f, Color? color = null, Color? outline = null, bool doSpread = true, bool followTargetObj = false)
    {
        // Either the global damage display setting at 0 or this component's flag suppresses every
        // label, including the non-damage wrappers below.
        if (MainScr.damageDisplay == 0)
        {
            return;
        }

        if (!displayDamageNumbers)
        {
            return;
        }

        // Fields are assigned here because the new HUDFx's Start runs later, before its first
        // Update, and only then reads text, colours, spread and the follow settings.
        HUDFx meh = Instantiate(textPrefab, parentObj.transform).GetComponent<HUDFx>();
        meh.canvasRect = canvasRect;
        meh.text = text;
        meh.targetObj = targetObj;
        meh.targetPos = targetPos;
        // A timer of zero or below keeps the prefab's timerMax.
        if (timer > 0f)
        {
            meh.timerMax = timer;
        }
        
        // Only a true value is written, so false leaves the prefab's own setting.
        if (followTargetObj)
        {
            meh.followTargetObj = followTargetObj;
        }

        if (!doSpread)
        {
            meh.spread = Vector2.zero;
        }

        // A null colour or outline leaves the prefab's colour in place.
        if (color != null)
        {
            meh.color = (Color)color;
        }

        if (outline != null)
        {
            meh.outline = (Color)outline;
        }
    }

    /// <summary>
    /// Lets callers pass a colour in fourth position without giving a timer. It forwards -1, so the
    /// prefab's lifetime is kept.
    /// </summary>
    public void CreateTextFX(string text, GameObject targetObj, Vector3 targetPos, Color? color = null, Color? outline = null, bool doSpread = true, bool followTargetObj = false)
    {
        CreateTextFX(text, targetObj, targetPos, -1f, color, outline, doSpread, followTargetObj);
    }

    public Sprite GetInputSprite(string text)
    {
        // Matching is exact and case-sensitive, unlike GetSprite.
        SpriteStruct[] spriteIcons = buttonIcons;
        if (useNXIcons)
        {
            spriteIcons = buttonIconsNX;
        }
        for (int i = 0; i < spriteIcons.Length; i++)
        {
            SpriteStruct ss = spriteIcons[i];
            if (ss.name == text)
            {
                return ss.sprite;
            }
        }
        return null;
    }

    public void ResetHUDTimer()
    {
        // There is nothing to refresh when Awake found no HUDRender children.
        if (hudRenders == null || hudRenders.Length == 0)
            return;

        foreach(HUDRender hrs in hudRenders)
        {
            hrs.Refresh();
        }
    }

    //Convenience Functions

    public void CreatePlayerHealFX(string text, GameObject targetObj, Vector3 targetPos)
    {
        CreateTextFX(text, targetObj, targetPos, color: MomoColor.PlayerHeal, outline: MomoColor.PlayerHealOutline, doSpread: true, followTargetObj: false);
    }

    public void CreatePlayerDamageFX(string text, GameObject targetObj, Vector3 targetPos)
    {
        CreateTextFX(text, targetObj, targetPos, color: MomoColor.PlayerDamage, outline: MomoColor.PlayerDamageOutline, doSpread: true, followTargetObj: false);
    }

    public void CreatePlayerExperienceFX(string text, GameObject targetObj, Vector3 targetPos)
    {
        CreateTextFX(text, targetObj, targetPos, color: MomoColor.PlayerXP, outline: MomoColor.PlayerXPOutline, doSpread: true, followTargetObj: false);
    }

    public void CreateEnemyDamageFX(string text, GameObject targetObj, Vector3 targetPos)
    {
        CreateTextFX(text, targetObj, targetPos, color: MomoColor.EnemyDamage, outline: MomoColor.EnemyDamageOutline, doSpread: true, followTargetObj: false);
    }

    public void CreateLevelUpFX(string text, GameObject targetObj, Vector3 targetPos)
    {
        // Level-up labels live 120 ticks instead of the default 90, stay centred with no spread,
        // follow the target, and reuse the enemy-damage colours.
        CreateTextFX(text, targetObj, targetPos, 120f, color: MomoColor.EnemyDamage, outline: MomoColor.EnemyDamageOutline, doSpread: false, followTargetObj: true);
    }
}
