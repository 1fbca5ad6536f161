/*
 * Represents one controller message, with an id shared across all messages that only goes up, and
 * a timestamp in local time. One constructor takes the severity and text directly. The other
 * builds a Warning from an interpreter wait: for WAIT FOR and WAIT SEC it formats the text from
 * the wait statement, and otherwise it copies the wait's own message. It also keeps the wait, so
 * the message can later be simulated or matched for removal.
 */
using System;
using System.Threading;
using BelneVel.KrlController.Core.Messaging;
using BelneVel.KrlController.Properties;
using BelneVel.KrlInterpreter;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlController.Messaging
{
    internal class Message : IMessage
    {
        /// <summary>
        /// This counter is shared by all instances and changed only through Interlocked, so ids
        /// stay unique when messages are created on several threads.
        /// </summary>
        private static int lastId;

        public Message(MessageSeverity severity, string text)
        {
            Id = GetNextId();
            Severity = severity;
            Text = text;
            TimeStamp = DateTime.Now;
        }

        public Message(IWait wait)
        {
            Wait = wait;
            Id = GetNextId();
            Severity = MessageSeverity.Warning;

            switch (wait.WaitType)
            {
                case WaitType.Wait:
                    // The casts expect the statement type to match WaitType; if they do not match,
                    // an InvalidCastException is thrown.
                    Text = string.Format(Resources.WaitFor, ((IKrlWaitFor)wait.WaitStatement).Expression.ToKrl());
                    break;
                case WaitType.Time:
                    Text = string.Format(Resources.WaitSec, ((IKrlWaitSecStatement)wait.WaitStatement).Seconds.ToKrl());
                    break;
                case WaitType.WorkspaceNotFree:
                case WaitType.TransformationPending:
                case WaitType.Timeout:
                case WaitType.ProgSync:
                case WaitType.MotionSync:
                    Text = wait.WaitMessage;
                    break;
                default:
                    throw new NotSupportedException($"Unsupported wait type {wait.WaitType}.");
            }

            TimeStamp = DateTime.Now;
        }

        private static int GetNextId()
        {
            try
            {
                return Interlocked.Increment(ref lastId);
            }
            catch (Exception)
            {
                return Interlocked.Exchange(ref lastId, 1);
            }
        }

        /// <inheritdoc />
        public int Id { get; }

        /// <inheritdoc />
        public MessageSeverity Severity { get; }

        /// <inheritdoc />
        public string Text { get; }

        /// <inheritdoc />
        public DateTime TimeStamp { get; }

        /// <inheritdoc />
        public object Tag { get; set; }

        public IWait Wait { get; }

        public override string ToString()
        {
            // A warning created at 14:05:09.123 renders as "14:05:09.123 [W] text"; the bracket
            // holds the first letter of the severity name.
            return $"{TimeStamp:HH:mm:ss.fff} [{Severity.ToString()[0]}] {Text}";
        }
    }
}
