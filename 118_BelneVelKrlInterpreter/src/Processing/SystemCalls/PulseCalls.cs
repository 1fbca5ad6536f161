namespace BelneVel.KrlInterpreter.Processing.SystemCalls
{
    using System;
    using Krl2.Contracts;
    using Memory;
    using Evaluators;
    using Exceptions;

    /// <summary>
    /// Registered as a system-call provider so the interpreter can resolve the PULSE call by name.
    /// </summary>
    [SystemCallProvider]
    public static class PulseCalls
    {
        /// <summary>
        /// Writes a pulse to the given signal.
        /// </summary>
        /// <param name="signal">Reference to the signal or expression</param>
        /// <param name="state">Expected level of the signal</param>
        /// <param name="seconds">Duration of the pulse</param>
        [SystemCall("PULSE", typeof(PulseSignatureInfoProvider))]
        public static void Pulse(IInvocationContext context, IMemoryValue signal, bool state, double seconds)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            if (signal == null)
            {
                throw new ArgumentNullException(nameof(signal));
            }

            //Parameter validation
            CheckArguments(context.Call);

            // A zero or negative duration leaves the signal untouched; no level is written and no
            // reset is scheduled.
            if (seconds <= 0)
            {
                //There is no support for a negative pulse length
                return;
            }

            //sets the value immediately.
            signal.SetValue(state, context.Requester);

            //sets the change after the expired pulse time.
            context.CyclicTaskManager.RegisterPulse(signal, state, TimeSpan.FromSeconds(seconds));
        }

        /// <summary>
        /// Checks the passed arguments.
        /// </summary>
        private static void CheckArguments(IKrlCall krlCall)
        {
            // The first argument must be an identifier reference, so an arbitrary expression
            // cannot be the pulse target.
            IKrlExpression krlExpression = krlCall.Arguments[0];
            IKrlIdentifierReference identifierReference;

            if (!krlExpression.TryGetIdentifierReference(out identifierReference))
            {
                throw new InterpreterException(
                    new InterpreterError(
                        ErrorType.InvalidArgument, $"Could not use {krlExpression.ToKrl()} for a pulse."));
            }

            // Only the $OUT array or an identifier declared as a signal may be pulsed; any other
            // identifier is rejected.
            if (!"$OUT".Equals(identifierReference.Identifier.Name, StringComparison.InvariantCultureIgnoreCase)
                && !(identifierReference.GetDeclaration() is IKrlSignalDeclaration))
            {
                throw new InterpreterException(
                    new InterpreterError(
                        ErrorType.InvalidArgument, $"Could not use {krlExpression.ToKrl()} for a pulse."));
            }
        }
    }

    /// <summary>
    /// Provides information about the signature of the PULSE system call.
    /// </summary>
    internal class PulseSignatureInfoProvider : ISignatureInfoProvider
    {
        /// <summary>
        /// Maps the PULSE argument positions to their parameter types; STATE and SECONDS carry the
        /// extra true flag, SIGNAL does not.
        /// </summary>
        public IParameterInfo GetParameterAt(int parameterIndex)
        {
            if (parameterIndex == 0)
            {
                return new ParameterInfo(Krl2.ObjectModel.BaseDataType.Bool, "SIGNAL");
            }

            if (parameterIndex == 1)
            {
                return new ParameterInfo(Krl2.ObjectModel.BaseDataType.Bool, "STATE", true);
            }

            if (parameterIndex == 2)
            {
                return new ParameterInfo(Krl2.ObjectModel.BaseDataType.Real, "SECONDS", true);
            }

            // PULSE takes at most three arguments; asking for a fourth position throws.
            throw new InvalidOperationException("Invalid count of arguments for a PULSE call.");
        }
    }
}
