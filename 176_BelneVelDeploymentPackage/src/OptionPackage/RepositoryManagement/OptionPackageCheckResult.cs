/*
 * Holds the outcome of looking up an option package in an on-demand repository: its availability
 * and, when known, the package file, its version, the repository accessor that found it, and any
 * exception raised during the lookup.
 */
using System;
using BelneVel.CoreUtil.IO;

namespace BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement
{
    /// <summary>
    /// Result of looking for an option package in an on-demand repository.
    /// </summary>
    public class OptionPackageCheckResult
    {
        /// <summary>
        /// Only availability is required; the other values default to null, so consumers must check
        /// them before use, for example when the package was not found.
        /// </summary>
        public OptionPackageCheckResult(OptionPackageAvailability availability, IFileInfo optionPackagePath = null, Version packageVersion = null,
            IOnDemandOptionPackageRepositoryAccessor optionPackageRepositoryAccessor = null, Exception exception = null)
        {
            Availability = availability;
            OptionPackagePath = optionPackagePath;
            PackageVersion = packageVersion;
            OptionPackageRepositoryAccessor = optionPackageRepositoryAccessor;
            Exception = exception;
        }

        public OptionPackageAvailability Availability { get; }

        public IFileInfo OptionPackagePath { get; }

        public Version PackageVersion { get; }

        public IOnDemandOptionPackageRepositoryAccessor OptionPackageRepositoryAccessor { get; }

        public Exception Exception { get; }
    }
}
