/*
 * Bit flags for what a controller can do, as exposed by IKrlController.Capabilities. Values
 * combine with | and are tested with & or HasFlag.
 */
using System;

namespace BelneVel.KrlController.Core
{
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
        Select = 1 << 7,
        Run = 1 << 8,
        Pause = 1 << 9,
        Stop = 1 << 10,
        Move = 1 << 11,
        StepOver = 1 << 12,
        StepInto = 1 << 13,
        StepOut = 1 << 14,
        Offline = 1 << 15,
        Memory = 1 << 16,
        Execute = 1 << 17,
        Write = 1 << 18,
        AdvancedRemoteBackups = 1 << 19,
        AdvancedRemoteAssetManagementAndOperations = 1 << 20,
        /// <summary>
        /// VariableSetValue and UpdatePosition are aliases. They share the bits of VariableUpdate
        /// and PositionDataUpdate, so either name sets or tests the same flag.
        /// </summary>
        VariableSetValue = VariableUpdate,
        UpdatePosition = PositionDataUpdate,
        /// <summary>
        /// All covers bits 0 to 14 only, which is the value 32767. Offline through
        /// AdvancedRemoteAssetManagementAndOperations (bits 15 to 20) are not part of it.
        /// </summary>
        All = SetStepMode | Breakpoints | SubmitSelection | DefaultProgramSelection | MessageAcknowledgement | VariableUpdate | PositionDataUpdate
            | Select | Run | Pause | Stop | Move | StepOver | StepInto | StepOut
    }
}
