/*
 * Declares enums for gamepad dead-zone modes, button press state, and four player slots.
 */
namespace XInputDotNetPure
{
    public enum GamePadDeadZone
    {
        Circular,
        IndependentAxes,
        None,
    }

    public enum ButtonState
    {
        Pressed,
        Released,
    }

    public enum PlayerIndex
    {
        One,
        Two,
        Three,
        Four,
    }
}
