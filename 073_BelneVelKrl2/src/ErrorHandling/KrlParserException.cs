/*
 * Exception that wraps a parser Message and its ErrorSource and uses the message text as its own
 * message; ThrowOnErrorStrategy raises it for reported messages.
 */
using System;
using BelneVel.Krl2.Messenger;

namespace BelneVel.Krl2.ErrorHandling
{
    public class KrlParserException : Exception
    {
        public KrlParserException(ErrorSource source, Message message)
            : base(message.Text)
        {
            this.ErrorSource = source;
            this.ParserMessage = message;
        }

        public ErrorSource ErrorSource { get; private set; }

        public Message ParserMessage { get; }
    }
}
