/*
 * Pairs an option package file's availability with the exception raised while checking it, if any.
 */
using System;

namespace BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement
{
    /// <summary>
    /// Result of checking an option package file.
    /// </summary>
    public class OptionPackageFileValidationResult
    {
        /// <summary>
        /// The exception defaults to null when the check raised none.
        /// </summary>
        public OptionPackageFileValidationResult(OptionPackageAvailability availability, Exception exception = null)
        {
            Availability = availability;
            Exception = exception;
        }

        public OptionPackageAvailability Availability { get; }

        public Exception Exception { get; }
    }
}
