using System;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// A DTM could not be brought into the state asked for (for example initialized or configured).
    /// </summary>
    public class DtmStateChangeFailureException : Exception
    {
        public DtmStateChangeFailureException(string message)
            : base(message)
        {
        }

        public DtmStateChangeFailureException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
