using System;

namespace BelneVel.FieldbusMerge.Model.Profinet.Utils
{
    /// <summary>
    /// Thrown when a required argument of a PROFINET merge helper is null or empty.
    /// </summary>
    public class ParameterIsNullException : ArgumentException
    {
        public ParameterIsNullException(string message)
            : base(message)
        {
        }
    }
}
