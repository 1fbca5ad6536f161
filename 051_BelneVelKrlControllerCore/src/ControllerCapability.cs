using System;

namespace BelneVel.KrlController.Core
{
    /// <summary>
    /// Bit flags that may be combined. None (0) means no optional feature is available.
    /// </summary>
    [Flags]
    public enum ControllerCapability
    {
        None = 0,
        SetStepMode = 1 << 0,
        Breakpoints = 1 << 1,
        SubmitSelection = 1 << 2,
        DefaultProgramSelection = 1 << 3,
        MessageAcknowledgement = 1 << 4,
        VariableUpdate = 1 << 5,
        PositionDataUpdate = 1 << 6,
        All = SetStepMode | Breakpoints | SubmitSelection | DefaultProgramSelection | MessageAcknowledgement | VariableUpdate | PositionDataUpdate
    }
}
