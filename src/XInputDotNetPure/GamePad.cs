using System;
using System.Runtime.InteropServices;

namespace XInputDotNetPure
{
    // Main class to access gamepads.
    public class GamePad
    {

        /// <summary>
        /// Get state of gamepad.
        /// </summary>
        /// <returns>Gamepad state.</returns>
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            // By default each stick axis gets its dead zone independently.
            return GetState(playerIndex, GamePadDeadZone.IndependentAxes);
        }

        /// <summary>
        /// Get state of gamepad with dead zone handling.
        /// </summary>
        /// <param name="deadZone">Dead zone type to use.</param>
        /// <returns>Gamepad state.</returns>
        public static GamePadState GetState(PlayerIndex playerIndex, GamePadDeadZone deadZone)
        {
            // An unmanaged buffer sized for RawState receives the native state and is freed as
            // soon as it has been copied into a managed struct.
            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(GamePadState.RawState)));
            uint result = Imports.XInputGamePadGetState((uint)playerIndex, ptr);

            GamePadState.RawState rawState = (GamePadState.RawState)Marshal.PtrToStructure(ptr, typeof(GamePadState.RawState));
            Marshal.FreeHGlobal(ptr);

            // A state is returned even when the read fails; the first argument records whether the
            // call succeeded.
            return new GamePadState(result == Imports.ERROR_SUCCESS, rawState, deadZone);
        }

        /// <summary>
        /// Sets vibration of gamepad.
        /// </summary>
        /// <param name="leftMotor">Strength of left motor in [0, 1] range.</param>
        /// <param name="rightMotor">Strength of right motor in [0, 1] range.</param>
        public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            Imports.XInputGamePadSetState((uint)playerIndex, leftMotor, rightMotor);
        }
    }
}
