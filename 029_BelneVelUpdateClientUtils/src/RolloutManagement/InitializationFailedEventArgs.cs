namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Provides event arguments for the event that initialization has failed.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class InitializationFailedEventArgs : EventArgs
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InitializationFailedEventArgs"/> class using the specified initialization error
        /// exception.
        /// </summary>
        /// <param name="exception">
        /// The initialization exception.
        /// </param>
        public InitializationFailedEventArgs(Exception exception)
        {
            // Null is rejected here, so handlers can read Exception without checking it.
            Exception = exception ?? throw new ArgumentNullException(nameof(exception));
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the exception that occurred during initialization.
        /// </summary>
        public Exception Exception { get; }

        #endregion
    }
}
