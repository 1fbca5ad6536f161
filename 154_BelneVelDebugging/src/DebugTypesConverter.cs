/*
 * Extension methods translate interpreter type and state values between the contract enums and the
 * local enums in both directions by casting the underlying number.
 */
using BelneVel.Contracts.RuntimeManager;

namespace BelneVel.Debugging
{
    internal static class DebugTypesConverter
    {
        /// <summary>
        /// No check is made, so a member keeps its meaning only while both enums give it the same
        /// number.
        /// </summary>
        public static InterpreterType ConvertInterpreterType(this BelneVel.Contracts.RuntimeManager.InterpreterType interpreterType)
        {
            return (InterpreterType)interpreterType;
        }


        public static BelneVel.Contracts.RuntimeManager.InterpreterType ConvertInterpreterType(this InterpreterType interpreterType)
        {
            return (BelneVel.Contracts.RuntimeManager.InterpreterType)interpreterType;
        }

        public static BelneVel.Contracts.RuntimeManager.ProStates ConvertState(this InterpreterState state)
        {
            return (BelneVel.Contracts.RuntimeManager.ProStates)state;
        }

        public static InterpreterState ConvertState(this BelneVel.Contracts.RuntimeManager.ProStates state)
        {
            return (InterpreterState)state;
        }
    }
}
