/*
 * Exception for an invalid machine configuration, offering the usual message, inner-exception and
 * serialization constructors of Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Landalia.MachineConfig
{
    public class InvalidMachineConfigException : Exception
    {
        public InvalidMachineConfigException()
        {
        }

        public InvalidMachineConfigException(string message)
            : base(message)
        {
        }

        public InvalidMachineConfigException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected InvalidMachineConfigException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
