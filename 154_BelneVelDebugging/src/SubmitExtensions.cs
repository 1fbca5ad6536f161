/*
 * Maps interpreter state and interpreter type enum values to localized display text from the
 * project resources. Each switch lists its supported values explicitly and throws
 * ArgumentOutOfRangeException for anything else, such as a value cast from an unlisted integer, so
 * a new enum member needs its own case here before it can be shown.
 */
using System;
using BelneVel.Debugging.Properties;

namespace BelneVel.Debugging
{
    internal static class SubmitExtensions
    {
        public static string GetText(this InterpreterState interpreterState)
        {
            switch (interpreterState)
            {
                case InterpreterState.Unknown:
                    return Properties.Resources.InterpreterStateUnknown;
                case InterpreterState.Free:
                    return Properties.Resources.InterpreterStateFree;
                case InterpreterState.Stop:
                    return Properties.Resources.InterpreterStateStop;
                case InterpreterState.Reset:
                    return Properties.Resources.InterpreterStateReset;
                case InterpreterState.Active:
                    return Properties.Resources.InterpreterStateActive;
                case InterpreterState.End:
                    return Properties.Resources.InterpreterStateEnd;
                default:
                    // The exception carries the parameter name and the offending value.
                    throw new ArgumentOutOfRangeException(nameof(interpreterState), interpreterState, null);
            }
        }

        public static string GetText(this InterpreterType interpreterType)
        {
            switch (interpreterType)
            {
                // Submit and Robot each have a fixed text of their own.
                case InterpreterType.Submit:
                    return Properties.Resources.InterpreterTypeSubmit;
                case InterpreterType.Robot:
                    return Properties.Resources.InterpreterTypeRobot;
                // The seven SubExt values share one format string and differ only in the number
                // inserted into it; SubExt3, for example, yields that resource text formatted with
                // 3.
                case InterpreterType.SubExt1:
                    return string.Format(Properties.Resources.InterpreterTypeSubExt, 1);
                case InterpreterType.SubExt2:
                    return string.Format(Properties.Resources.InterpreterTypeSubExt, 2);
                case InterpreterType.SubExt3:
                    return string.Format(Properties.Resources.InterpreterTypeSubExt, 3);
                case InterpreterType.SubExt4:
                    return string.Format(Properties.Resources.InterpreterTypeSubExt, 4);
                case InterpreterType.SubExt5:
                    return string.Format(Properties.Resources.InterpreterTypeSubExt, 5);
                case InterpreterType.SubExt6:
                    return string.Format(Properties.Resources.InterpreterTypeSubExt, 6);
                case InterpreterType.SubExt7:
                    return string.Format(Properties.Resources.InterpreterTypeSubExt, 7);
                default:
                    throw new ArgumentOutOfRangeException(nameof(interpreterType), interpreterType, null);
            }
        }
    }
}
