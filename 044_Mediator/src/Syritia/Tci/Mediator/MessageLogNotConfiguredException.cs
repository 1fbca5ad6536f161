/*
 * Serializable exception that TciMediator.InitializeMessageHandling throws when the message log
 * service returns no log named "FDT"; that log name becomes the message. The constructors follow
 * the standard exception pattern and forward to Exception.
 */
#region Using

using System;
using System.Runtime.Serialization;

#endregion

namespace Syritia.Tci.Mediator
{
    [Serializable]
    public class MessageLogNotConfiguredException : Exception 
    {
        public MessageLogNotConfiguredException ()
		{
		}

        public MessageLogNotConfiguredException (string message)
            : base (message)
		{
		}

        public MessageLogNotConfiguredException (string message,
                                                 Exception inner)
            : base (message,
                    inner)
		{
		}

        protected MessageLogNotConfiguredException (SerializationInfo info,
                                                    StreamingContext context)
            : base (info,
                    context)
		{
		}
    }
}
