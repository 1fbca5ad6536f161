namespace Syritia.MessageQueue
{
    /// <summary>
    /// Posts messages to a listener component, named by its component name, to be handled one after another
    /// on the worker's own thread.
    /// </summary>
    public interface IMessageQueueWorker
    {
        /// <summary>
        /// Queues a message for the listener component <paramref name="listenerName"/>.
        /// </summary>
        /// <returns>false when the message was not queued: no such listener, or it is redundant to one still waiting.</returns>
        bool Add(string listenerName, int id, object data);

        /// <summary>
        /// Waits until every queued message is handled, or the timeout ends.
        /// </summary>
        /// <returns>true when the queue is empty.</returns>
        bool WaitIdle(int millisecondsTimeout);
    }
}
