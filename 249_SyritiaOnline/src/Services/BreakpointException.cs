using System;

namespace Syritia.Online.Services
{
    /// <summary>
    /// Raised when a breakpoint cannot be set at the given place.
    /// </summary>
    [Serializable]
    public class BreakpointException : Exception
    {
        public BreakpointException(string message)
            : base(message)
        {
        }
    }
}
