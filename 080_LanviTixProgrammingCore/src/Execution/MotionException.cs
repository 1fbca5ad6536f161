/*
 * Serializable exception carrying a message and an optional inner exception; the protected
 * constructor rebuilds it from serialization data.
 */
using System;
using System.Runtime.Serialization;

namespace LanviTix.ProgrammingCore.Execution
{
    [Serializable]
    public class MotionException : Exception
    {
        public MotionException() { }

        public MotionException(string message)
            : base(message) { }

        public MotionException(string message, Exception innerException)
            : base(message, innerException) { }

        protected MotionException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }
}
