namespace BelneVel.Update.ClientUtils
{
    using System;
    using Update.Client;
    using Update.Core;
    using RolloutManagement;

    /// <summary>
    /// Provides event arguments passed along with update job changed events.
    /// </summary>
    public class UpdateJobChangedEventArgs : EventArgs
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateJobChangedEventArgs"/> class.
        /// </summary>
        /// <param name="targetHandler">
        /// The target handler.
        /// </param>
        /// <param name="rolloutState">
        /// The target rollout state.
        /// </param>
        /// <param name="updateJob">
        /// The update job.
        /// </param>
        public UpdateJobChangedEventArgs(ITargetHandler targetHandler, TargetRolloutState rolloutState, IUpdateJob updateJob)
        {
            // None of the arguments is checked, so handlers must allow for a null target handler,
            // rollout state or job. The values are fixed once constructed.
            TargetHandler = targetHandler;
            RolloutState = rolloutState;
            UpdateJob = updateJob;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the target rollout state.
        /// </summary>
        public TargetRolloutState RolloutState { get; }

        /// <summary>
        /// Gets the target handler.
        /// </summary>
        public ITargetHandler TargetHandler { get; }

        /// <summary>
        /// Gets the update job.
        /// </summary>
        public IUpdateJob UpdateJob { get; }

        #endregion
    }
}
