/*
 * Exception thrown when the external converter tool ends with a nonzero exit code, carrying the
 * message mapped from that code.
 */
namespace Landalia.MachineConfig.Tools
{
    using System;
    using System.Runtime.Serialization;

    public class MachineConverterException : Exception
    {
        public MachineConverterException()
        {
        }

        public MachineConverterException(string message)
            : base(message)
        {
        }

        public MachineConverterException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor that restores the base exception state.
        /// </summary>
        protected MachineConverterException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
