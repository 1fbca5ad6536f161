using System;

namespace BelneVel.BrisaLio.Controls
{
    /// <summary>
    /// Paint state flags of a <see cref="BrisaLioButton"/>.
    /// </summary>
    [Flags]
    public enum UIButtonState
    {
        ButtonStateNormal = 1,
        ButtonStateClicked = 2,
        ButtonStateInverted = 4,
    }
}
