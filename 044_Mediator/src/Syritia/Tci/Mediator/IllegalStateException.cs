/*
 * Serializable exception type with the standard parameterless, message, message-plus-inner and
 * serialization constructors, each passing its arguments unchanged to Exception.
 */
#region Using

using System;
using System.Runtime.Serialization;

#endregion

namespace Syritia.Tci.Mediator
{
    [Serializable]
    public class IllegalStateException : Exception
    {
        public IllegalStateException()
		{
		}

        public IllegalStateException(string message)
            : base(message)
		{
		}

        public IllegalStateException(string message,
                                                Exception inner)
            : base(message,
                   inner)
		{
		}

        /// <summary>
        /// Deserialization constructor, needed alongside [Serializable] so the runtime can rebuild
        /// the exception.
        /// </summary>
        protected IllegalStateException(SerializationInfo info,
                                        StreamingContext context)
            : base(info,
                   context)
		{
		}
    }
}
