using System;
using System.ComponentModel;

namespace BelneVel.Controls.CodeCompletion
{
    /// <summary>
    /// This interface allows lazy loading of code completion items.
    /// </summary>
    public interface ILazyLoadingCompletionData
    {
        /// <summary>
        /// Event that will be raised when loading is completed.
        /// </summary>
        event EventHandler LoadingCompleted;

        /// <summary>
        /// Progress event.
        /// </summary>
        event EventHandler<ProgressChangedEventArgs> Progress;

        /// <summary>
        /// Returns weather this object supports progress or not.
        /// </summary>
        bool SupportsProgress { get; }
    }
}
