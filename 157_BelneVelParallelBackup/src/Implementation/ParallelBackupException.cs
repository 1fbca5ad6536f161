using System;
using JetBrains.Annotations;

namespace BelneVel.ParallelBackup.Implementation
{
    /// <summary>
    /// An exception class for exceptions indicating critical problems with the ParallelBackup application.
    /// </summary>
    internal class ParallelBackupException : Exception
    {
        #region Init

        /// <summary>
        /// Initializes a new instance of the <see cref="ParallelBackupException"/> class.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <param name="message">The message.</param>
        public ParallelBackupException(ParallelBackupResult result, [NotNull]string message)
            : base(message)
        {
            // Carries the result code up to the caller so it can be reported as the process
            // outcome instead of a generic failure.
            Result = result;
        }

        #endregion Init

        #region Properties

        /// <summary>
        /// Gets or sets the <see cref="ParallelBackupResult"/>.
        /// </summary>
        /// <value>
        /// The <see cref="ParallelBackupResult"/>.
        /// </value>
        public ParallelBackupResult Result { get; set; }

        #endregion Properties
    }
}
