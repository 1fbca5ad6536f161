using System;
using System.Runtime.Serialization;

namespace BelneVel.MadaConfiguration.Exceptions
{
    /// <summary>
    /// Exception thrown when Mada configurter cannot get information
    /// </summary>
    public class InformationNotFoundException : MadaConfigException
    {
        /// <summary>
        /// Creates an instance of <see cref="InformationNotFoundException"/>
        /// </summary>
        /// <param name="identifier">The identifier</param>
        /// <param name="type">The searched type</param>
        public InformationNotFoundException(string identifier, Type type)
            : base($"Could not get information with identifier '{identifier}' and type '{type}'") { }

        /// <summary>
        /// Initialize a new instance of the Exception class with serialized data.
        /// </summary>
        /// <param name="info">
        ///     The SerializationInfo that holds the serialized object data about the exception being thrown.
        /// </param>
        /// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
        protected InformationNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
