/*
 * Converts interpreter types between the controller's enum and the interpreter library's enum.
 * Main maps to Default, and each Submit value maps to the value of the same name, so the two
 * methods undo each other. KrlController.Select uses the first method when it builds an
 * interpreter.
 */
using System;
using BelneVel.KrlController.Core;

namespace BelneVel.KrlController
{
    internal static class KrlControllerExtensions
    {
        /// <summary>
        /// Any value outside the nine cases, such as an integer cast to the enum, throws
        /// ArgumentOutOfRangeException. Inside KrlController.Select, that exception is added as an
        /// error message and then rethrown.
        /// </summary>
        public static KrlInterpreter.InterpreterType ToKrlInterpreterInterpreterType(this InterpreterType interpreterType)
        {
            switch (interpreterType)
            {
                // This is the only pair whose names differ between the two enums. The controller's
                // Main is the interpreter library's Default.
                case InterpreterType.Main:
                    return KrlInterpreter.InterpreterType.Default;
                case InterpreterType.Submit:
                    return KrlInterpreter.InterpreterType.Submit;
                case InterpreterType.Submit2:
                    return KrlInterpreter.InterpreterType.Submit2;
                case InterpreterType.Submit3:
                    return KrlInterpreter.InterpreterType.Submit3;
                case InterpreterType.Submit4:
                    return KrlInterpreter.InterpreterType.Submit4;
                case InterpreterType.Submit5:
                    return KrlInterpreter.InterpreterType.Submit5;
                case InterpreterType.Submit6:
                    return KrlInterpreter.InterpreterType.Submit6;
                case InterpreterType.Submit7:
                    return KrlInterpreter.InterpreterType.Submit7;
                case InterpreterType.Submit8:
                    return KrlInterpreter.InterpreterType.Submit8;
                default:
                    throw new ArgumentOutOfRangeException(nameof(interpreterType), interpreterType, null);
            }
        }

        /// <summary>
        /// This is the inverse of ToKrlInterpreterInterpreterType. A value added to either enum
        /// needs a case in both switches, or converting it throws.
        /// </summary>
        public static InterpreterType ToKrlControllerInterpreterType(this KrlInterpreter.InterpreterType interpreterType)
        {
            switch (interpreterType)
            {
                case KrlInterpreter.InterpreterType.Default:
                    return InterpreterType.Main;
                case KrlInterpreter.InterpreterType.Submit:
                    return InterpreterType.Submit;
                case KrlInterpreter.InterpreterType.Submit2:
                    return InterpreterType.Submit2;
                case KrlInterpreter.InterpreterType.Submit3:
                    return InterpreterType.Submit3;
                case KrlInterpreter.InterpreterType.Submit4:
                    return InterpreterType.Submit4;
                case KrlInterpreter.InterpreterType.Submit5:
                    return InterpreterType.Submit5;
                case KrlInterpreter.InterpreterType.Submit6:
                    return InterpreterType.Submit6;
                case KrlInterpreter.InterpreterType.Submit7:
                    return InterpreterType.Submit7;
                case KrlInterpreter.InterpreterType.Submit8:
                    return InterpreterType.Submit8;
                default:
                    throw new ArgumentOutOfRangeException(nameof(interpreterType), interpreterType, null);
            }
        }
    }
}
