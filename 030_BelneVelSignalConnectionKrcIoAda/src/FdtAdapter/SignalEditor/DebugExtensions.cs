namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.SignalEditor
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;

    using BelneVel.SignalConnection.Common.KrcSpecific;

    /// <summary>
    /// Extension methods that deliver additional debug information.
    /// </summary>
    public static class DebugExtensions
    {
        /// <summary>
        /// Uses the debug write.
        /// </summary>
        /// <param name="signals">The signals.</param>
        /// <param name="name">The name.</param>
        [Conditional("DEBUG")]
        public static void DebugWrite(this IEnumerable<IFdtSignal> signals, string name)
        {
            // This call and its argument evaluation are removed unless DEBUG is defined, so side
            // effects in the arguments vanish in release builds.
            List<IFdtSignal> list = signals.ToList();
        }

        /// <summary>
        /// Uses the debug write.
        /// </summary>
        /// <param name="signals">The signals.</param>
        /// <param name="name">The name.</param>
        [Conditional("DEBUG")]
        public static void DebugWrite(this IEnumerable<IUserDefinedFdtSignal> signals, string name)
        {
            List<IUserDefinedFdtSignal> list = signals.ToList();
        }
    }
}
