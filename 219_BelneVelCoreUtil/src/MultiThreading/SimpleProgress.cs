namespace BelneVel.CoreUtil.MultiThreading
{
    using System;

    /// <summary>
    /// Reports progress by calling the handler at once on the reporting thread (unlike <see cref="Progress{T}"/>,
    /// which posts to the synchronization context it was created on).
    /// </summary>
    public class SimpleProgress<T> : IProgress<T>
    {
        private readonly Action<T> handler;

        public SimpleProgress(Action<T> handler)
        {
            this.handler = handler ?? throw new ArgumentNullException(nameof(handler));
        }

        public void Report(T value)
        {
            this.handler(value);
        }
    }
}
