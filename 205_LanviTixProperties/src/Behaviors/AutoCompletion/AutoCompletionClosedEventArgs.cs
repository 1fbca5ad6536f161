/*
 * Reports how the completion popup closed: IsCancelled is true when Escape closed it, false after
 * an insertion or lost focus.
 */
namespace LanviTix.Properties.Behaviors.AutoCompletion
{
    using System;

    /// <summary>
    /// The auto completion event arg.
    /// </summary>
    public class AutoCompletionClosedEventArgs : EventArgs
    {
        public AutoCompletionClosedEventArgs(bool isCancelled)
        {
            this.IsCancelled = isCancelled;
        }

        public bool IsCancelled { get; }
    }
}
