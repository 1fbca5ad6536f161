/*
 * Exception type for controller simulation failures, with the standard constructors, including the
 * serialization one.
 */
namespace LanviTix.Programming.Online
{
    using System;
    using System.Runtime.Serialization;

    public class ControllerSimulationException : Exception
    {
        public ControllerSimulationException()
        {
        }

        public ControllerSimulationException(string message)
            : base(message)
        {
        }

        public ControllerSimulationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Lets the base class restore the message and inner exception when an instance is
        /// deserialized.
        /// </summary>
        protected ControllerSimulationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
