using System;
using System.Diagnostics.CodeAnalysis;
using BelneVel.Update.Core;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    
    /// <summary>
    ///     Class holding information about an update job change.
    /// </summary>
    /// <seealso cref="T:System.EventArgs" />
    [ExcludeFromCodeCoverage]
    public class UpdateJobChangedEventArgs : EventArgs
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="UpdateJobChangedEventArgs" /> class.
        /// </summary>
        /// <param name="oldJob"> The old update job.</param>
        /// <param name="newJob"> The new update job.</param>
        public UpdateJobChangedEventArgs(IUpdateJob oldJob, IUpdateJob newJob)
        {
            // Either job may be null, for example when a job is first attached or is removed.
            OldUpdateJob = oldJob;
            NewUpdateJob = newJob;
        }

        /// <summary>
        ///     Gets the new update job.
        /// </summary>
        public IUpdateJob NewUpdateJob { get; }

        /// <summary>
        ///     Gets the old update job.
        /// </summary>
        public IUpdateJob OldUpdateJob { get; }
    }
}
