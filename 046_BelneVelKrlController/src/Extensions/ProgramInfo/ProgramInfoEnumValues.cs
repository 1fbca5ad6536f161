/*
 * Translates interpreter state and step mode into the KRL enum values exposed through program-info
 * memory. It keeps one shared instance per enum literal, so every lookup returns the same object.
 */
using System;
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlController.Extensions.ProgramInfo
{
    internal static class ProgramInfoEnumValues
    {
        public static readonly EnumValue StateActive = new EnumValue("P_ACTIVE");
        public static readonly EnumValue StateEnd = new EnumValue("P_END");
        /// <summary>
        /// No interpreter state maps to this value; the updater returns it when no program is
        /// selected for an interpreter type.
        /// </summary>
        public static readonly EnumValue StateFree = new EnumValue("P_FREE");
        public static readonly EnumValue StateReset = new EnumValue("P_RESET");
        public static readonly EnumValue StateStop = new EnumValue("P_STOP");

        public static readonly EnumValue StepModeGo = new EnumValue("GO");
        public static readonly EnumValue StepModeInterpreter = new EnumValue("ISTEP");
        public static readonly EnumValue StepModeMotion = new EnumValue("MSTEP");

        public static EnumValue GetStateEnum(InterpreterState state)
        {
            switch (state)
            {
                case InterpreterState.Stop:
                    return StateStop;
                case InterpreterState.Reset:
                    return StateReset;
                case InterpreterState.Active:
                    return StateActive;
                case InterpreterState.Ready:
                    // A ready interpreter reports P_END, the same value the combined submit state
                    // falls back to.
                    return StateEnd;
                default:
                    // Any state without a case here throws, so a new interpreter state needs a
                    // mapping before it can be read through memory.
                    throw new ArgumentOutOfRangeException("state", state, null);
            }
        }

        public static EnumValue GetStepModeEnum(StepMode stepMode)
        {
            switch (stepMode)
            {
                case StepMode.InterpreterStep:
                    return StepModeInterpreter;
                case StepMode.MotionStep:
                    return StepModeMotion;
                case StepMode.GoHalt:
                    return StepModeGo;
                default:
                    throw new ArgumentOutOfRangeException("stepMode", stepMode, null);
            }
        }
    }
}
