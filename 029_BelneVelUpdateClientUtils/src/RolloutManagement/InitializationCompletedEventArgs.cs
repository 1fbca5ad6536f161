namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    using System;

    /// <summary>
    /// Provides event arguments for the event that initialization has completed successfully.
    /// </summary>
    public class InitializationCompletedEventArgs : EventArgs
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InitializationCompletedEventArgs"/> class.
        /// </summary>
        public InitializationCompletedEventArgs()
        {
        }

        #endregion
    }
}
