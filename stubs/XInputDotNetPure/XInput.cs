// Stand-in for XInputDotNetPure's GamePadState and for Imports, the native XInput interface it calls:
// four pad slots that the host plugs raw states into, and the motor speeds set on each. Compiled into
// src/Game.csproj beside src/XInputDotNetPure. Written for this project from GamePad.cs, its caller.
using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace XInputDotNetPure
{
    public struct GamePadState
    {
        /// <summary>XINPUT_STATE's layout: packet number, buttons, two triggers, four stick axes.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RawState
        {
            public uint dwPacketNumber;
            public ushort wButtons;
            public byte bLeftTrigger, bRightTrigger;
            public short sThumbLX, sThumbLY, sThumbRX, sThumbRY;
        }

        const int left_stick_dead_zone = 7849, right_stick_dead_zone = 8689, trigger_dead_zone = 30;
        readonly ushort buttons;

        public bool IsConnected { get; }
        public uint PacketNumber { get; }
        public float LeftTrigger { get; }
        public float RightTrigger { get; }
        public float LeftStickX { get; }
        public float LeftStickY { get; }
        public float RightStickX { get; }
        public float RightStickY { get; }

        public GamePadState(bool isConnected, RawState rawState, GamePadDeadZone deadZone)
        {
            IsConnected = isConnected;
            PacketNumber = rawState.dwPacketNumber;
            buttons = rawState.wButtons;
            bool raw = deadZone == GamePadDeadZone.None;
            LeftTrigger = Trigger(rawState.bLeftTrigger, raw);
            RightTrigger = Trigger(rawState.bRightTrigger, raw);
            (LeftStickX, LeftStickY) = Stick(rawState.sThumbLX, rawState.sThumbLY, left_stick_dead_zone, deadZone);
            (RightStickX, RightStickY) = Stick(rawState.sThumbRX, rawState.sThumbRY, right_stick_dead_zone, deadZone);
        }

        static float Trigger(byte value, bool raw) =>
            raw ? value / 255f : value <= trigger_dead_zone ? 0 : (value - trigger_dead_zone) / (255f - trigger_dead_zone);

        // Past the dead zone the rest of the travel is scaled back to 0..1.
        static float Beyond(float length, int dead_zone) => Math.Min(1, (length - dead_zone) / (32767f - dead_zone));

        static (float, float) Stick(short x, short y, int dead_zone, GamePadDeadZone mode)
        {
            if (mode == GamePadDeadZone.None) return (Math.Clamp(x / 32767f, -1, 1), Math.Clamp(y / 32767f, -1, 1));
            if (mode == GamePadDeadZone.IndependentAxes)
            {
                float Axis(float v) => Math.Abs(v) <= dead_zone ? 0 : Math.Sign(v) * Beyond(Math.Abs(v), dead_zone);
                return (Axis(x), Axis(y));
            }
            float length = (float)Math.Sqrt((float)x * x + (float)y * y);
            if (length <= dead_zone) return (0, 0);
            float scale = Beyond(length, dead_zone) / length;
            return (x * scale, y * scale);
        }

        ButtonState Button(int mask) => (buttons & mask) != 0 ? ButtonState.Pressed : ButtonState.Released;

        public ButtonState DPadUp => Button(0x0001);
        public ButtonState DPadDown => Button(0x0002);
        public ButtonState DPadLeft => Button(0x0004);
        public ButtonState DPadRight => Button(0x0008);
        public ButtonState Start => Button(0x0010);
        public ButtonState Back => Button(0x0020);
        public ButtonState LeftStick => Button(0x0040);
        public ButtonState RightStick => Button(0x0080);
        public ButtonState LeftShoulder => Button(0x0100);
        public ButtonState RightShoulder => Button(0x0200);
        public ButtonState A => Button(0x1000);
        public ButtonState B => Button(0x2000);
        public ButtonState X => Button(0x4000);
        public ButtonState Y => Button(0x8000);
    }

    public static class Imports
    {
        public const uint ERROR_SUCCESS = 0, ERROR_DEVICE_NOT_CONNECTED = 1167;
        static readonly GamePadState.RawState?[] pads = new GamePadState.RawState?[4];
        static readonly (float left, float right)[] motors = new (float, float)[4];

        static Imports()
        {
            Host.Resetting += () =>
            {
                Array.Clear(pads);
                Array.Clear(motors);
            };
        }

        /// <summary>
        /// Unlike the native call, no device is read: a slot holds only what Plug put there, and an
        /// empty slot writes a zeroed state and reports not connected.
        /// </summary>
        public static uint XInputGamePadGetState(uint userIndex, IntPtr state)
        {
            Marshal.StructureToPtr(pads[userIndex] ?? default, state, false);
            return pads[userIndex].HasValue ? ERROR_SUCCESS : ERROR_DEVICE_NOT_CONNECTED;
        }

        /// <summary>
        /// Unlike the native call, this drives no motor; the speeds are only stored for Vibration
        /// to return.
        /// </summary>
        public static void XInputGamePadSetState(uint userIndex, float leftMotor, float rightMotor) =>
            motors[userIndex] = (leftMotor, rightMotor);

        /// <summary>Host-facing: plugs a pad into a slot with this state, or unplugs it with null.</summary>
        public static void Plug(uint userIndex, GamePadState.RawState? state) => pads[userIndex] = state;

        /// <summary>Host-facing: the motor speeds last set on a slot.</summary>
        public static (float left, float right) Vibration(uint userIndex) => motors[userIndex];
    }
}
