using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.Processing.SystemCalls
{
    /// <summary>System calls without a functional implementation.</summary>
    [SystemCallProvider]
    public class EmptyImplementations
    {
        /// <summary>See KRL documentation for "DIAG_START"</summary>
        [SystemCall("DIAG_START")]
        public int DiagStart(IInvocationContext context, IMemoryValue parameter, IMemoryValue options)
        {
            // No diagnostics are available; these calls return fixed values so programs using them
            // still run.
            return 0;
        }

        /// <summary>See KRL documentation for "DIAG_STOP"</summary>
        [SystemCall("DIAG_STOP")]
        public int DiagStop(IInvocationContext context)
        {
            return 0;
        }

        /// <summary>See KRL documentation for "GET_DIAGSTATE"</summary>
        [SystemCall("GET_DIAGSTATE")]
        public EnumValue GetDiagState(IInvocationContext context)
        {
            return new EnumValue("ISWAIT");
        }

        /// <summary>See KRL documentation for "GETSYSSTATE"</summary>
        [SystemCall("GETSYSSTATE")]
        public bool GetSystemState(IInvocationContext context, IArray command, IMemoryValue iPar, IMemoryValue rPar)
        {
            // Zeroes both output parameters so the caller never reads an uninitialized value, and
            // returns false.
            iPar.SetValue(0, Requesters.System);
            rPar.SetValue(0, Requesters.System);

            return false;
        }

        /// <summary>See KRL documentation for "INTERIMENERGY"</summary>
        [SystemCall("INTERIMENERGY")]
        public int InterimEnergy(IInvocationContext context, IArray command)
        {
            return 0;
        }

        /// <summary>See KRL documentation for "SUBMIT_CYCLE"</summary>
        [SystemCall("SUBMIT_CYCLE")]
        public void SubmitCycle(IInvocationContext context, int cycleTime, EnumValue subPrio)
        {
        }
    }
}
