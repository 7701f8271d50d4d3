using System.Collections.Generic;
using UnityEngine;
using XInputDotNetPure;

/// <summary>
/// The game's input. Each action (Keys) is bound to a keyboard key (keyboardMapping) and a pad button
/// (gamepadMapping), both indexed by (int)Keys. Two loops keep their own state so a press is seen once
/// in each: the ...Update queries follow rendered frames (menus, Update), the plain ones follow fixed
/// steps (gameplay, FixedUpdate). Both refresh themselves on the first query of a frame or step.
/// </summary>
public static class Controller
{
    /// <summary>
    /// Actions. LUp..LRight are the left stick used as directions. Numbers matter: they index the
    /// mappings and keyState.
    /// </summary>
    public enum Keys
    {
        None, Up, Down, Left, Right, LUp, LDown, LLeft, LRight,
        Jump, MeleeAttack, Dodge, UseItem, SwitchItemL, SwitchItemR, Summon, Map, Interact,
        Confirm, Cancel, Back, Pause = 26, CameraMode
    }

    /// <summary>
    /// Pad buttons; saved as ints in inputs.conf, so the order is part of that file.
    /// </summary>
    public enum GamePadButtons
    {
        A, B, X, Y, LeftShoulder, RightShoulder, LeftTrigger, RightTrigger,
        Back, Start, LeftStick, RightStick, DPadUp, DPadDown, DPadLeft, DPadRight
    }

    public enum PlayerIndex { One, Two, Three, Four }

    const int keyCount = (int)Keys.CameraMode + 1;
    const int buttonCount = (int)GamePadButtons.DPadRight + 1;
    const float stickThreshold = 0.5f;

    public static Dictionary<int, KeyCode> keyboardMapping = new Dictionary<int, KeyCode>();
    public static Dictionary<int, GamePadButtons> gamepadMapping = new Dictionary<int, GamePadButtons>();

    /// <summary>
    /// Per-frame state of each action: 0 up, 1 pressed this frame, 2 held, 3 released this frame.
    /// Writing 0 drops a press for the rest of the frame.
    /// </summary>
    public static int[] keyState = new int[keyCount];
    static int[] fixedState = new int[keyCount];
    static bool[] frameDown = new bool[keyCount], fixedDown = new bool[keyCount];
    static int[] buttonState = new int[buttonCount];
    static bool[] buttonDown = new bool[buttonCount];

    static int lastFrame = -1;
    static float lastFixedTime = -1f;
    static GamePadState pad;
    static int freeze;
    static float rumbleLeft, rumbleRight, rumbleTime;
    static bool rumblePaused;

    public static Vector2 ThumbStickL
    {
        get
        {
            RefreshFrame();
            return new Vector2(pad.ThumbSticks.Left.X, pad.ThumbSticks.Left.Y);
        }
    }

    public static Vector2 ThumbStickR
    {
        get
        {
            RefreshFrame();
            return new Vector2(pad.ThumbSticks.Right.X, pad.ThumbSticks.Right.Y);
        }
    }

    static Controller()
    {
        // The bindable actions start as GameInputConfigData.LoadDefaults sets them; the rest are fixed.
        Bind(Keys.MeleeAttack, GamePadButtons.X, KeyCode.S);
        Bind(Keys.Jump, GamePadButtons.A, KeyCode.A);
        Bind(Keys.SwitchItemL, GamePadButtons.LeftTrigger, KeyCode.E);
        Bind(Keys.SwitchItemR, GamePadButtons.RightTrigger, KeyCode.R);
        Bind(Keys.UseItem, GamePadButtons.Y, KeyCode.D);
        Bind(Keys.Dodge, GamePadButtons.B, KeyCode.Q);
        Bind(Keys.Interact, GamePadButtons.DPadUp, KeyCode.UpArrow);
        Bind(Keys.Summon, GamePadButtons.RightShoulder, KeyCode.W);
        Bind(Keys.Up, GamePadButtons.DPadUp, KeyCode.UpArrow);
        Bind(Keys.Down, GamePadButtons.DPadDown, KeyCode.DownArrow);
        Bind(Keys.Left, GamePadButtons.DPadLeft, KeyCode.LeftArrow);
        Bind(Keys.Right, GamePadButtons.DPadRight, KeyCode.RightArrow);
        Bind(Keys.Confirm, GamePadButtons.A, KeyCode.A);
        Bind(Keys.Cancel, GamePadButtons.B, KeyCode.S);
        Bind(Keys.Map, GamePadButtons.LeftShoulder, KeyCode.Tab);
        Bind(Keys.Pause, GamePadButtons.Start, KeyCode.Escape);
        Bind(Keys.Back, GamePadButtons.Back, KeyCode.Backspace);
        Bind(Keys.CameraMode, GamePadButtons.RightStick, KeyCode.C);
    }

    static void Bind(Keys k, GamePadButtons b, KeyCode kc)
    {
        gamepadMapping[(int)k] = b;
        keyboardMapping[(int)k] = kc;
    }

    static bool PadButton(GamePadButtons b)
    {
        if (!pad.IsConnected) return false;
        switch (b)
        {
            case GamePadButtons.A: return pad.Buttons.A == ButtonState.Pressed;
            case GamePadButtons.B: return pad.Buttons.B == ButtonState.Pressed;
            case GamePadButtons.X: return pad.Buttons.X == ButtonState.Pressed;
            case GamePadButtons.Y: return pad.Buttons.Y == ButtonState.Pressed;
            case GamePadButtons.LeftShoulder: return pad.Buttons.LeftShoulder == ButtonState.Pressed;
            case GamePadButtons.RightShoulder: return pad.Buttons.RightShoulder == ButtonState.Pressed;
            case GamePadButtons.LeftTrigger: return pad.Triggers.Left > stickThreshold;
            case GamePadButtons.RightTrigger: return pad.Triggers.Right > stickThreshold;
            case GamePadButtons.Back: return pad.Buttons.Back == ButtonState.Pressed;
            case GamePadButtons.Start: return pad.Buttons.Start == ButtonState.Pressed;
            case GamePadButtons.LeftStick: return pad.Buttons.LeftStick == ButtonState.Pressed;
            case GamePadButtons.RightStick: return pad.Buttons.RightStick == ButtonState.Pressed;
            case GamePadButtons.DPadUp: return pad.DPad.Up == ButtonState.Pressed;
            case GamePadButtons.DPadDown: return pad.DPad.Down == ButtonState.Pressed;
            case GamePadButtons.DPadLeft: return pad.DPad.Left == ButtonState.Pressed;
            case GamePadButtons.DPadRight: return pad.DPad.Right == ButtonState.Pressed;
        }
        return false;
    }

    /// <summary>
    /// Whether action k is held now on the pad (its button, or the left stick for LUp..LRight).
    /// </summary>
    static bool PadDown(int k)
    {
        GamePadButtons b;
        if (gamepadMapping.TryGetValue(k, out b) && PadButton(b)) return true;
        if (!pad.IsConnected) return false;
        switch ((Keys)k)
        {
            case Keys.LUp: return pad.ThumbSticks.Left.Y > stickThreshold;
            case Keys.LDown: return pad.ThumbSticks.Left.Y < -stickThreshold;
            case Keys.LLeft: return pad.ThumbSticks.Left.X < -stickThreshold;
            case Keys.LRight: return pad.ThumbSticks.Left.X > stickThreshold;
        }
        return false;
    }

    static bool KeyDown(int k)
    {
        KeyCode kc;
        return keyboardMapping.TryGetValue(k, out kc) && kc != KeyCode.None && Input.GetKey(kc);
    }

    static int Step(bool was, bool now)
    {
        return now ? (was ? 2 : 1) : (was ? 3 : 0);
    }

    /// <summary>
    /// Reads the devices once per rendered frame, sets MainScr.inputType to the device last used and
    /// runs the rumble timer on real time.
    /// </summary>
    internal static void RefreshFrame()
    {
        if (Time.frameCount == lastFrame) return;
        lastFrame = Time.frameCount;
        pad = GamePad.GetState(XInputDotNetPure.PlayerIndex.One);

        bool usedKeys = false, usedPad = false;
        for (int k = 1; k < keyCount; k++)
        {
            bool key = KeyDown(k), p = PadDown(k);
            usedKeys |= key && !frameDown[k];
            usedPad |= p && !frameDown[k];
            keyState[k] = Step(frameDown[k], key || p);
            frameDown[k] = key || p;
        }
        for (int b = 0; b < buttonCount; b++)
        {
            bool d = PadButton((GamePadButtons)b);
            buttonState[b] = Step(buttonDown[b], d);
            buttonDown[b] = d;
        }

        InputType device = usedPad ? InputType.Gamepad : usedKeys ? InputType.Keyboard : MainScr.inputType;
        if (device != MainScr.inputType)
        {
            MainScr.inputType = device;
            EventManager.TriggerEvent("UpdateInputs");
        }

        if (rumbleTime > 0f && !rumblePaused)
        {
            rumbleTime -= Time.unscaledDeltaTime;
            if (rumbleTime <= 0f) GamePad.SetVibration(XInputDotNetPure.PlayerIndex.One, 0f, 0f);
        }
    }

    /// <summary>
    /// Steps the fixed-update state once per fixed step; an input freeze counts down in fixed steps.
    /// </summary>
    internal static void RefreshFixed()
    {
        if (Time.fixedTime == lastFixedTime) return;
        lastFixedTime = Time.fixedTime;
        RefreshFrame();
        for (int k = 1; k < keyCount; k++)
        {
            fixedState[k] = Step(fixedDown[k], frameDown[k]);
            fixedDown[k] = frameDown[k];
        }
        FreezeUpdate();
    }

    static bool Frame(Keys k, bool pressedOnly, bool consume)
    {
        RefreshFrame();
        return Query(keyState, k, pressedOnly, consume);
    }

    static bool Fixed(Keys k, bool pressedOnly, bool consume)
    {
        RefreshFixed();
        return Query(fixedState, k, pressedOnly, consume);
    }

    static bool Query(int[] state, Keys k, bool pressedOnly, bool consume)
    {
        int s = state[(int)k];
        if (freeze > 0 || !(s == 1 || (!pressedOnly && s == 2))) return false;
        if (consume) state[(int)k] = 2;
        return true;
    }

    /// <summary>
    /// True in the fixed step where k went down. With consume the press is taken, so later readers
    /// in the same step don't act on it too.
    /// </summary>
    public static bool isButtonPressed(Keys k, bool consume = false)
    {
        return Fixed(k, true, consume);
    }

    public static bool isButtonDown(Keys k)
    {
        return Fixed(k, false, false);
    }

    public static bool isButtonReleased(Keys k)
    {
        RefreshFixed();
        return freeze == 0 && fixedState[(int)k] == 3;
    }

    /// <summary>
    /// The same as isButtonPressed / isButtonDown, for code that runs in Update (menus, also while
    /// time is stopped).
    /// </summary>
    public static bool isButtonPressedUpdate(Keys k, bool consume = false)
    {
        return Frame(k, true, consume);
    }

    public static bool isButtonDownUpdate(Keys k)
    {
        return Frame(k, false, false);
    }

    /// <summary>
    /// True in the frame where pad button b went down, whatever action it is bound to.
    /// </summary>
    public static bool isInputPressedUpdate(GamePadButtons b, bool consume = false)
    {
        RefreshFrame();
        if (freeze > 0 || buttonState[(int)b] != 1) return false;
        if (consume) buttonState[(int)b] = 2;
        return true;
    }

    /// <summary>
    /// The first pad button that went down this frame, for rebinding.
    /// </summary>
    public static bool isAnyInputPressedUpdate(out GamePadButtons button, bool consume = false)
    {
        for (int b = 0; b < buttonCount; b++)
        {
            if (isInputPressedUpdate((GamePadButtons)b, consume))
            {
                button = (GamePadButtons)b;
                return true;
            }
        }
        button = GamePadButtons.A;
        return false;
    }

    /// <summary>
    /// Ignores every action for the next `steps` fixed steps (or FreezeUpdate calls while paused).
    /// </summary>
    public static void setInputFreeze(int steps)
    {
        freeze = steps;
    }

    public static bool isFrozen()
    {
        return freeze > 0;
    }

    public static void FreezeUpdate()
    {
        if (freeze > 0) freeze--;
    }

    /// <summary>
    /// Vibrates the pad for `duration` seconds, scaled by the vibration setting. intensitySwitch is
    /// the strength preset of a console's rumble and has no use on XInput.
    /// </summary>
    public static void setRumble(float left, float right, float duration, int intensitySwitch = 0)
    {
        rumbleLeft = Mathf.Clamp01(left * MainScr.vibration);
        rumbleRight = Mathf.Clamp01(right * MainScr.vibration);
        rumbleTime = duration;
        if (!rumblePaused) GamePad.SetVibration(XInputDotNetPure.PlayerIndex.One, rumbleLeft, rumbleRight);
    }

    /// <summary>
    /// Stops the motors while paused; the remaining rumble time is kept for resumeRumble.
    /// </summary>
    public static void pauseRumble()
    {
        rumblePaused = true;
        GamePad.SetVibration(XInputDotNetPure.PlayerIndex.One, 0f, 0f);
    }

    public static void resumeRumble()
    {
        rumblePaused = false;
        if (rumbleTime > 0f) GamePad.SetVibration(XInputDotNetPure.PlayerIndex.One, rumbleLeft, rumbleRight);
    }
}
