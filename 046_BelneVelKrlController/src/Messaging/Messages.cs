/*
 * Keeps the controller's messages newest first and raises Changed after each add, remove or clear,
 * so listeners can update. Messages are found by id. Acknowledge removes only Info and Error
 * messages. SimulateWait acts only on warnings: it asks the attached wait to simulate completion,
 * or drops a warning that has no wait. Remove(IWait) finds the message whose wait is that same
 * instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BelneVel.KrlController.Core.Messaging;
using BelneVel.KrlInterpreter;

namespace BelneVel.KrlController.Messaging
{
    internal class Messages : IMessages
    {
        private readonly List<Message> messages;

        public Messages()
        {
            messages = new List<Message>();
        }

        public event EventHandler<MessagesChangedEventArgs> Changed;

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<IMessage> GetEnumerator()
        {
            return messages.GetEnumerator();
        }

        /// <inheritdoc />
        public int Count => messages.Count;

        /// <inheritdoc />
        public IMessage this[int index] => messages[index];

        /// <inheritdoc />
        public void SimulateWait(int waitMessageId)
        {
            // Unknown ids and messages that are not warnings are ignored without an error.
            Message message = messages.FirstOrDefault(m => m.Id.Equals(waitMessageId));
            if (message is not null && message.Severity == MessageSeverity.Warning)
            {
                if (message.Wait is not null)
                {
                    // The message stays in the list here; this call does not remove it.
                    message.Wait.Simulate();
                }
                else
                {
                    // nothing we can do..
                    Remove(message);
                }
            }
        }

        /// <inheritdoc />
        public void Acknowledge(int messageId)
        {
            Message message = messages.FirstOrDefault(m => m.Id.Equals(messageId));
            if (message != null)
            {
                // Warnings are not acknowledged here, so they remain until they are removed by id,
                // by their wait, or by Clear.
                if (message.Severity == MessageSeverity.Info || message.Severity == MessageSeverity.Error)
                {
                    Remove(message);
                }
            }
        }

        /// <summary>
        /// Adds the message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void Add(Message message)
        {
            // Inserting at position 0 keeps the newest message first, so this[0] is always the
            // latest one added.
            messages.Insert(0, message);
            Changed?.Invoke(this, new MessagesChangedEventArgs(MessageChangeType.Added, message));
        }

        public void Clear()
        {
            messages.Clear();
            // A Cleared event carries no message, so handlers receive null for it.
            Changed?.Invoke(this, new MessagesChangedEventArgs(MessageChangeType.Cleared, null));
        }

        /// <summary>
        /// Removes the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        public bool Remove(Message message)
        {
            // The other overloads pass the result of FirstOrDefault, so when nothing matches they
            // get null back. A miss returns false and raises no Changed event.
            if (message is null)
            {
                return false;
            }

            int index = messages.IndexOf(message);
            if (index < 0)
            {
                return false;
            }

            messages.RemoveAt(index);
            Changed?.Invoke(this, new MessagesChangedEventArgs(MessageChangeType.Removed, message));
            return true;
        }

        public void Remove(IWait wait)
        {
            Remove(messages.FirstOrDefault(m => ReferenceEquals(m.Wait, wait)));
        }

        /// <inheritdoc />
        public bool Contains(int id)
        {
            return messages.Any(x => x.Id == id);
        }

        public bool Remove(int id)
        {
            return Remove(messages.FirstOrDefault(x => x.Id == id));
        }
    }
}
