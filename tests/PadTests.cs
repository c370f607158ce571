/*
 * Checks the XInputDotNetPure gamepad wrapper against pads plugged in through Imports. GetState
 * turns a raw state into buttons, triggers and sticks under each dead zone, and SetVibration
 * passes its two motor values on to the pad. Host.Reset clears earlier pads first, because the
 * engine and the pads are shared statics.
 */
using UnityEngine;
using Xunit;
using XInputDotNetPure;

// The engine and the pads are static, so no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PadTests
{
    [Fact]
    public void GetStateReadsAPluggedPadUnderEachDeadZoneAndSetVibrationKeepsTheMotors()
    {
        Host.Reset();
        // Raw stick axes run from -32768 to 32767 and triggers from 0 to 255; the values sit on
        // either side of the dead zones.
        var raw = new GamePadState.RawState
        {
            dwPacketNumber = 7,
            wButtons = 0x1000 | 0x0002,
            bLeftTrigger = 255,
            bRightTrigger = 20,
            sThumbLX = 32767,
            sThumbLY = 5000,
            sThumbRX = -32768,
            sThumbRY = 6000,
        };
        // Slot 1 is read as PlayerIndex.Two, so the slots are zero-based.
        Imports.Plug(1, raw);

        GamePadState state = GamePad.GetState(PlayerIndex.Two);
        Assert.True(state.IsConnected);
        Assert.Equal(7u, state.PacketNumber);
        Assert.Equal(ButtonState.Pressed, state.A);
        Assert.Equal(ButtonState.Pressed, state.DPadDown);
        Assert.Equal(ButtonState.Released, state.B);
        // Under the default dead zone each axis is judged alone: LY at 5000 and the right trigger
        // at 20 fall inside and read 0, while the extremes read exactly 1 and -1.
        Assert.Equal(1f, state.LeftTrigger);
        Assert.Equal(0f, state.RightTrigger);
        Assert.Equal((1f, 0f), (state.LeftStickX, state.LeftStickY));
        Assert.Equal((-1f, 0f), (state.RightStickX, state.RightStickY));

        // Circular judges the whole stick: past the dead zone both axes keep their share.
        GamePadState circular = GamePad.GetState(PlayerIndex.Two, GamePadDeadZone.Circular);
        Assert.InRange(circular.LeftStickY, 0.1f, 0.2f);
        Assert.InRange(circular.LeftStickX, 0.95f, 1f);
        // With LX cut to 3000 the whole stick, about sqrt(3000² + 5000²) ≈ 5831, falls inside the
        // circular dead zone, so both axes read 0.
        raw.sThumbLX = 3000;
        Imports.Plug(1, raw);
        Assert.Equal((0f, 0f), (GamePad.GetState(PlayerIndex.Two, GamePadDeadZone.Circular).LeftStickX,
            GamePad.GetState(PlayerIndex.Two, GamePadDeadZone.Circular).LeftStickY));

        GamePadState none = GamePad.GetState(PlayerIndex.Two, GamePadDeadZone.None);
        // With no dead zone, values are plain ratios: 5000/32767 ≈ 0.1526 and 20/255 ≈ 0.0784.
        Assert.Equal(5000 / 32767f, none.LeftStickY, 4);
        Assert.Equal(20 / 255f, none.RightTrigger, 4);

        // An unplugged pad reports not connected and zero axes.
        Assert.False(GamePad.GetState(PlayerIndex.Four).IsConnected);
        Assert.Equal(0f, GamePad.GetState(PlayerIndex.Four).LeftStickX);

        GamePad.SetVibration(PlayerIndex.Two, 0.25f, 0.75f);
        Assert.Equal((0.25f, 0.75f), Imports.Vibration(1));
    }
}
