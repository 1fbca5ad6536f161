namespace Syritia.MessageQueue
{
    /// <summary>
    /// A component that receives the messages posted to its name through the <see cref="IMessageQueueWorker"/>.
    /// </summary>
    public interface IMessageListener
    {
        /// <summary>
        /// Handles one message on the worker's thread.
        /// </summary>
        void MessageQueue(int id, object data);

        /// <summary>
        /// Tells whether a second message says nothing the first (still waiting) does not; the worker then drops it.
        /// </summary>
        bool IsRedundant(int id1, object data1, int id2, object data2);
    }
}
