/*
 * Serializable exception that TciMediator.ReadConfiguration throws, with the section name as its
 * message, when the configuration service returns nothing for that section. Its four constructors
 * pass their arguments straight to Exception.
 */
#region Using

using System;
using System.Runtime.Serialization;

#endregion

namespace Syritia.Tci.Mediator
{
    [Serializable]
    public class ConfigurationMissingException : Exception 
    {
        public ConfigurationMissingException ()
		{
		}

        public ConfigurationMissingException (string message)
            : base (message)
		{
		}

        public ConfigurationMissingException (string message,
                                              Exception inner)
            : base (message,
                    inner)
		{
		}

        /// <summary>
        /// Deserialization constructor; together with [Serializable] it lets the exception cross
        /// serialization boundaries.
        /// </summary>
        protected ConfigurationMissingException (SerializationInfo info,
                                                 StreamingContext context)
            : base (info,
                    context)
		{
		}
    }
}
