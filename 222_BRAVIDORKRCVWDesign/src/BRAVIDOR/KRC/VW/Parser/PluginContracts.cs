using System;
using System.Linq;


namespace BRAVIDOR.KRC.VW.Parser
{
    /// <summary>
    /// Exception to be thrown when you try to register the same plugin more than once.
    /// </summary>
    public class PlugInAlreadyRegisteredException : ApplicationException
    {
        /// <summary>
        /// Construct a PlugInAlreadyRegisteredException
        /// </summary>
        public PlugInAlreadyRegisteredException() { }
        /// <summary>
        /// Construct a PlugInAlreadyRegisteredException
        /// </summary>
        public PlugInAlreadyRegisteredException(string message) : base(message) { }
        /// <summary>
        /// Construct a PlugInAlreadyRegisteredException
        /// </summary>
        public PlugInAlreadyRegisteredException(string message, Exception inner) : base(message, inner) { }

    }
    /// <summary>
    /// Exception to be thrown when you try to use a Plugin that has not been registered.
    /// </summary>
    public class PlugInNotRegisteredException : ApplicationException
    {
        /// <summary>
        /// Construct a PlugInNotRegisteredException
        /// </summary>
        public PlugInNotRegisteredException() { }
        /// <summary>
        /// Construct a PlugInNotRegisteredException
        /// </summary>
        public PlugInNotRegisteredException(string message) : base(message) { }
        /// <summary>
        /// Construct a PlugInNotRegisteredException
        /// </summary>
        public PlugInNotRegisteredException(string message, Exception inner) : base(message, inner) { }

    }

    /// <summary>
    /// Exception to be thrown when you try to retrieve bits from a regex match that is malformed.
    /// </summary>
    public class BadRegExMatchException : ApplicationException
    {
        /// <summary>
        /// Construct a BadRegExMatchException
        /// </summary>
        public BadRegExMatchException() { }
        /// <summary>
        /// Construct a BadRegExMatchException
        /// </summary>
        public BadRegExMatchException(string message) : base(message) { }
        /// <summary>
        /// Construct a BadRegExMatchException
        /// </summary>
        public BadRegExMatchException(string message, Exception inner) : base(message, inner) { }

    }


    /// <summary>
    /// Exception to be thrown when you try to parse a VW statement that is invalid.
    /// </summary>
    public class InvalidVWStatement : ApplicationException
    {
        /// <summary>
        /// Construct a InvalidVWStatement
        /// </summary>
        public InvalidVWStatement() { }
        /// <summary>
        /// Construct a InvalidVWStatement
        /// </summary>
        public InvalidVWStatement(string message) : base(message) { }
        /// <summary>
        /// Construct a InvalidVWStatement
        /// </summary>
        public InvalidVWStatement(string message, Exception inner) : base(message, inner) { }

    }
}
