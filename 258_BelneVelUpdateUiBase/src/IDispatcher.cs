using System;

namespace BelneVel.Update.UiBase
{
    /// <summary>
    /// Runs work on the thread of the user interface.
    /// </summary>
    public interface IDispatcher
    {
        /// <summary>
        /// True when the caller runs on the dispatcher's thread.
        /// </summary>
        bool CheckAccess();

        /// <summary>
        /// Runs <paramref name="method"/> on the dispatcher's thread and waits for it.
        /// </summary>
        object Invoke(Delegate method, params object[] args);

        /// <summary>
        /// Runs the function on the dispatcher's thread and returns its result.
        /// </summary>
        T Invoke<T>(Func<T> method);

        /// <summary>
        /// Queues <paramref name="method"/> on the dispatcher's thread.
        /// </summary>
        void BeginInvoke(Delegate method, params object[] args);
    }
}
