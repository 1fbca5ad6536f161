namespace Landalia.MachineConfig.Catalogs.Machines
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// An exception type with the usual four constructors, each passing its arguments to the
    /// Exception base.
    /// </summary>
    public class ValueMapperException : Exception
    {
        public ValueMapperException()
        {
        }

        public ValueMapperException(string message)
            : base(message)
        {
        }

        public ValueMapperException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// This constructor rebuilds the exception from serialized data.
        /// </summary>
        protected ValueMapperException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
