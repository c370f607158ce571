// Stand-in for the InControl input plug-in: InputManager, InputDevice, UnityInputDevice, InputControl and
// InputControlType. The host attaches pads and sets their controls (the stand-in for the hardware); what
// was pressed advances once a frame. Written for this project from the callers in src/.
using System;
using System.Collections.Generic;

namespace InControl
{
    public enum InputControlType
    {
        LeftStickX,
        LeftStickY,
        DPadUp,
        DPadDown,
        DPadLeft,
        DPadRight,
        Action1,
        Action2,
        Action3,
        Action4,
        Menu,
    }

    public class InputControl
    {
        internal float value, last_value;

        public float Value => value;
        public bool IsPressed => value != 0;
        /// <summary>Pressed in this frame and not in the one before.</summary>
        public bool WasPressed => value != 0 && last_value == 0;

        public static implicit operator bool(InputControl control) => control.IsPressed;
        public static implicit operator float(InputControl control) => control.value;
    }

    public class InputDevice
    {
        readonly InputControl[] controls = new InputControl[Enum.GetValues<InputControlType>().Length];

        public InputDevice()
        {
            for (int i = 0; i < controls.Length; i++) controls[i] = new InputControl();
        }

        public InputControl GetControl(InputControlType type) => controls[(int)type];

        /// <summary>Any button held, sticks aside.</summary>
        public bool AnyButton => Array.Exists(controls[(int)InputControlType.DPadUp..], c => c.IsPressed);

        public bool MenuWasPressed => GetControl(InputControlType.Menu).WasPressed;
        public InputControl LeftStickX => GetControl(InputControlType.LeftStickX);
        public InputControl LeftStickY => GetControl(InputControlType.LeftStickY);

        /// <summary>Host-facing: holds a control at a value (0 lets it go; buttons take 1).</summary>
        public void Set(InputControlType type, float value)
        {
            controls[(int)type].value = value;
            if (value != 0) InputManager.active = this;
        }

        internal void Advance()
        {
            foreach (InputControl c in controls) c.last_value = c.value;
        }
    }

    public class UnityInputDevice : InputDevice { }

    public static class InputManager
    {
        static readonly List<InputDevice> devices = new List<InputDevice>();
        static readonly InputDevice idle = new InputDevice();
        internal static InputDevice active;

        public static IList<InputDevice> Devices => devices.AsReadOnly();

        /// <summary>The pad last used, else a device on which nothing is pressed.</summary>
        public static InputDevice ActiveDevice => active ?? idle;

        /// <summary>Host-facing: plugs in a new pad after the others.</summary>
        public static UnityInputDevice Attach()
        {
            var device = new UnityInputDevice();
            devices.Add(device);
            return device;
        }

        internal static void Advance() => devices.ForEach(d => d.Advance());

        internal static void Reset()
        {
            devices.Clear();
            active = null;
        }
    }
}
