using System;

namespace BelneVel.WorkVisualCommonUI.Progress
{
    /// <summary>
    /// Callback interface for reporting progress information.
    /// </summary>
    public interface IProgressReporter : IDisposable
    {
        /// <summary>
        /// Gets or sets a value indicating whether the operation has been canceled by the user to inform the caller that it needs to stop its work.
        /// </summary>
        bool Canceled { get; set; }

        /// <summary>
        /// Replaces the current progress text with the given message.
        /// Also the percentage is updated.
        /// </summary>
        /// <param name="progressPercentage">The percentage is set to the given value. This value must be between 0.0 and 100.0.</param>
        /// <param name="userState">A custom state object to transmit information over the callback interface. The given object instance will be
        /// passed as-is to the listeners.</param>
        void Progress(double progressPercentage, object userState);
    }
}
