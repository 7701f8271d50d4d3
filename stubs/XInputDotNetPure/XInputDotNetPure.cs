// Stand-in for XInputDotNetPure (XInput gamepads): no pad unless GamePad.SetState plugs one in; real dead zones; vibration kept.
using System;

namespace XInputDotNetPure
{
    public enum PlayerIndex { One, Two, Three, Four }
    public enum ButtonState { Pressed, Released }

    /// <summary>The face, shoulder, stick and menu buttons. A default value has every button released.</summary>
    public struct GamePadButtons
    {
        readonly bool start, back, leftStick, rightStick, leftShoulder, rightShoulder, guide, a, b, x, y;

        public GamePadButtons(ButtonState start, ButtonState back, ButtonState leftStick, ButtonState rightStick,
            ButtonState leftShoulder, ButtonState rightShoulder, ButtonState guide, ButtonState a, ButtonState b,
            ButtonState x, ButtonState y)
        {
            this.start = start == ButtonState.Pressed; this.back = back == ButtonState.Pressed;
            this.leftStick = leftStick == ButtonState.Pressed; this.rightStick = rightStick == ButtonState.Pressed;
            this.leftShoulder = leftShoulder == ButtonState.Pressed; this.rightShoulder = rightShoulder == ButtonState.Pressed;
            this.guide = guide == ButtonState.Pressed;
            this.a = a == ButtonState.Pressed; this.b = b == ButtonState.Pressed; this.x = x == ButtonState.Pressed; this.y = y == ButtonState.Pressed;
        }

        static ButtonState S(bool pressed) { return pressed ? ButtonState.Pressed : ButtonState.Released; }
        public ButtonState Start { get { return S(start); } }
        public ButtonState Back { get { return S(back); } }
        public ButtonState LeftStick { get { return S(leftStick); } }
        public ButtonState RightStick { get { return S(rightStick); } }
        public ButtonState LeftShoulder { get { return S(leftShoulder); } }
        public ButtonState RightShoulder { get { return S(rightShoulder); } }
        public ButtonState A { get { return S(a); } }
        public ButtonState B { get { return S(b); } }
        public ButtonState X { get { return S(x); } }
        public ButtonState Y { get { return S(y); } }
    }

    /// <summary>The directional pad. A default value has every direction released.</summary>
    public struct GamePadDPad
    {
        readonly bool up, down, left, right;

        public GamePadDPad(ButtonState up, ButtonState down, ButtonState left, ButtonState right)
        {
            this.up = up == ButtonState.Pressed; this.down = down == ButtonState.Pressed;
            this.left = left == ButtonState.Pressed; this.right = right == ButtonState.Pressed;
        }

        public ButtonState Up { get { return up ? ButtonState.Pressed : ButtonState.Released; } }
        public ButtonState Down { get { return down ? ButtonState.Pressed : ButtonState.Released; } }
        public ButtonState Left { get { return left ? ButtonState.Pressed : ButtonState.Released; } }
        public ButtonState Right { get { return right ? ButtonState.Pressed : ButtonState.Released; } }
    }

    public struct GamePadThumbSticks
    {
        public struct StickValue
        {
            readonly float x, y;
            public StickValue(float x, float y) { this.x = x; this.y = y; }
            public float X { get { return x; } }
            public float Y { get { return y; } }
        }

        readonly StickValue left, right;
        public GamePadThumbSticks(StickValue left, StickValue right) { this.left = left; this.right = right; }
        public StickValue Left { get { return left; } }
        public StickValue Right { get { return right; } }
    }

    public struct GamePadTriggers
    {
        readonly float left, right;
        public GamePadTriggers(float left, float right) { this.left = left; this.right = right; }
        public float Left { get { return left; } }
        public float Right { get { return right; } }
    }

    public struct GamePadState
    {
        readonly bool isConnected;
        readonly GamePadButtons buttons;
        readonly GamePadDPad dPad;
        readonly GamePadThumbSticks thumbSticks;
        readonly GamePadTriggers triggers;

        /// <summary>Stand-in: a pad state for GamePad.SetState (sticks -1..1, triggers 0..1, before dead zones).</summary>
        public GamePadState(bool isConnected, GamePadButtons buttons, GamePadDPad dPad, GamePadThumbSticks thumbSticks,
            GamePadTriggers triggers)
        {
            this.isConnected = isConnected;
            this.buttons = buttons;
            this.dPad = dPad;
            this.thumbSticks = thumbSticks;
            this.triggers = triggers;
        }

        public bool IsConnected { get { return isConnected; } }
        public GamePadButtons Buttons { get { return buttons; } }
        public GamePadDPad DPad { get { return dPad; } }
        public GamePadThumbSticks ThumbSticks { get { return thumbSticks; } }
        public GamePadTriggers Triggers { get { return triggers; } }
    }

    public class GamePad
    {
        // XInput's recommended dead zones, as fractions of the full range.
        const float LeftStickDeadZone = 7849f / 32767f, RightStickDeadZone = 8689f / 32767f, TriggerDeadZone = 30f / 255f;

        static readonly GamePadState[] states = new GamePadState[4];
        static readonly float[,] vibration = new float[4, 2];

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            // The real library polls the XInput device, but this stub returns only what SetState
            // stored. An index never set holds a default value, so it reads as disconnected with
            // everything released.
            var s = states[(int)playerIndex];
            if (!s.IsConnected) return new GamePadState();
            return new GamePadState(true, s.Buttons, s.DPad,
                new GamePadThumbSticks(Stick(s.ThumbSticks.Left, LeftStickDeadZone), Stick(s.ThumbSticks.Right, RightStickDeadZone)),
                new GamePadTriggers(Trigger(s.Triggers.Left), Trigger(s.Triggers.Right)));
        }

        public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            // This only stores the clamped speeds for GetVibration to read back and drives no
            // device, unlike the real library.
            vibration[(int)playerIndex, 0] = Clamp(leftMotor, 0f, 1f);
            vibration[(int)playerIndex, 1] = Clamp(rightMotor, 0f, 1f);
        }

        /// <summary>Stand-in: sets what the pad at this index reports (IsConnected false unplugs it).</summary>
        public static void SetState(PlayerIndex playerIndex, GamePadState state)
        {
            states[(int)playerIndex] = state;
        }

        /// <summary>Stand-in: the motor speeds (0..1) last given to SetVibration for this index.</summary>
        public static void GetVibration(PlayerIndex playerIndex, out float leftMotor, out float rightMotor)
        {
            leftMotor = vibration[(int)playerIndex, 0];
            rightMotor = vibration[(int)playerIndex, 1];
        }

        static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }

        /// <summary>Values inside the dead zone read 0; the rest is rescaled to run from 0 to 1 again.</summary>
        static float Rescale(float v, float dz)
        {
            float a = Math.Abs(v);
            return a <= dz ? 0f : Math.Sign(v) * Clamp((a - dz) / (1f - dz), 0f, 1f);
        }

        /// <summary>Each axis on its own (XInput's independent-axes dead zone).</summary>
        static GamePadThumbSticks.StickValue Stick(GamePadThumbSticks.StickValue v, float dz)
        {
            return new GamePadThumbSticks.StickValue(Rescale(Clamp(v.X, -1f, 1f), dz), Rescale(Clamp(v.Y, -1f, 1f), dz));
        }

        static float Trigger(float v)
        {
            return Rescale(Clamp(v, 0f, 1f), TriggerDeadZone);
        }
    }
}
