namespace LanviTix.Programming.Online.KrlController
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using BelneVel.OnlineServicesFacade;
    using BelneVel.KrlController.Core.Messaging;

    using MessagesChangedEventArgs = BelneVel.KrlController.Core.Messaging.MessagesChangedEventArgs;

    /// <summary>
    /// Represents a snapshot of messages provided by a controller.
    /// </summary>
    /// <seealso cref="IMessages" />
    public class OnlineMessages : IMessages
    {
        private readonly IRuntimeMessageWindowFacade runtimeMessageFacade;
        /// <summary>
        /// The list is a local snapshot, kept in step with the facade through MessagesChanged.
        /// </summary>
        private readonly List<IMessage> messages = new List<IMessage>(Enumerable.Empty<IMessage>());

        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="OnlineMessages" /> class.
        /// </summary>
        /// <param name="runtimeMessageFacade">
        /// The runtime message facade.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="runtimeMessageFacade" /> is <see langword="null" />.
        /// </exception>
        public OnlineMessages(IRuntimeMessageWindowFacade runtimeMessageFacade)
        {
            this.runtimeMessageFacade = runtimeMessageFacade ?? throw new ArgumentNullException(nameof(runtimeMessageFacade));
            // The handler is subscribed before the initial load, so a change arriving meanwhile is
            // caught. The Id checks in the handler then avoid duplicates.
            this.runtimeMessageFacade.MessagesChanged += OnMessagesChanged;

            foreach (var message in this.runtimeMessageFacade.GetMessages())
            {
                // Messages that Ignore() reports are left out of the initial snapshot. The change
                // handler applies the same filter.
                if (!message.Ignore())
                {
                    this.messages.Add(message.ToOnlineMessage());
                }
            }
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="OnlineMessages" /> class.
        /// </summary>
        ~OnlineMessages()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Disposes of all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Occurs when a message is added or removed.
        /// </summary>
        public event EventHandler<MessagesChangedEventArgs> Changed;

        /// <summary>
        /// Gets the number of elements contained in the <see cref="IReadOnlyCollection{IMessage}" />.
        /// </summary>
        /// <returns>The number of elements contained in the <see cref="IReadOnlyCollection{IMessage}" />.</returns>
        public int Count => messages.Count;

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>An enumerator that can be used to iterate through the collection.</returns>
        public IEnumerator<IMessage> GetEnumerator()
        {
            return messages.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An <see cref="T:System.Collections.IEnumerator" /> object that can be used to iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Gets the element at the specified index.
        /// </summary>
        /// <returns>The element at the specified index.</returns>
        /// <param name="index">The zero-based index of the element to get.</param>
        public IMessage this[int index] => messages.ElementAtOrDefault(index);

        /// <summary>
        /// Simulates the wait internal.
        /// </summary>
        /// <param name="waitMessageId">The wait message identifier.</param>
        /// <exception cref="NotSupportedException">Simulate Wait not supported.</exception>
        public void SimulateWait(int waitMessageId)
        {
            throw new NotSupportedException("Simulate Wait not supported.");
        }

        /// <summary>
        /// Acknowledges the message with the specified id.
        /// </summary>
        /// <param name="messageId">The id of the message to acknowledge.</param>
        /// <exception cref="NotSupportedException">Acknowledge not supported.</exception>
        public void Acknowledge(int messageId)
        {
            throw new NotSupportedException("Acknowledge not supported.");
        }

        /// <summary>
        /// Disposes of all resources used by this instance.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources;
        /// <c>false</c> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // The handler is removed only on an explicit Dispose. The finalizer does not
                    // touch the facade.
                    this.runtimeMessageFacade.MessagesChanged -= this.OnMessagesChanged;
                }
            }

            this.disposed = true;
        }

        /// <summary>
        /// Raises the <see cref="Changed"/> event.
        /// </summary>
        /// <param name="changeType">Type of the change.</param>
        /// <param name="message">The changed message.</param>
        protected virtual void RaiseChanged(MessageChangeType changeType, IMessage message)
        {
            Changed?.Invoke(this, new MessagesChangedEventArgs(changeType, message));
        }

        private void OnMessagesChanged(object sender, BelneVel.OnlineServicesFacade.MessagesChangedEventArgs args)
        {
            if (args.Changes.NewItems != null)
            {
                foreach (var runtimeMessage in args.Changes.NewItems)
                {
                    // A message whose Id is already in the list is skipped, so duplicates raise no
                    // Added event.
                    if (!runtimeMessage.Ignore() && this.messages.All(m => m.Id != runtimeMessage.Id))
                    {
                        var newMessage = runtimeMessage.ToOnlineMessage();
                        this.messages.Add(newMessage);
                        this.RaiseChanged(MessageChangeType.Added, newMessage);
                    }
                }
            }

            if (args.Changes.OldItems != null)
            {
                foreach (var runtimeMessage in args.Changes.OldItems)
                {
                    // A removal for an unknown Id is ignored and raises no event.
                    var currentMessage = this.messages.FirstOrDefault(m => m.Id == runtimeMessage.Id);
                    if (currentMessage != null)
                    {
                        this.messages.Remove(currentMessage);
                        this.RaiseChanged(MessageChangeType.Removed, currentMessage);
                    }
                }
            }
        }
    }
}
