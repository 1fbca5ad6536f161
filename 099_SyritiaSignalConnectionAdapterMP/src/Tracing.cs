using System.Diagnostics;

namespace Syritia.SignalConnection.Adapter.MP
{
    /// <summary>
    /// Holds the shared trace source; the private constructor prevents instances.
    /// </summary>
    class Tracing
    {
        private Tracing()
        {
        }

        /// <summary>
        /// The tracesource used by the signal connection service.
        /// </summary>
        internal static TraceSource SyritiaSignalConnectionMPImpl = new TraceSource(
            @"Syritia.SignalConnection.MPImpl", 
            SourceLevels.Error);
    }
}
