/*
 * Exception that records the name and version of a package reported as not required. The short
 * constructor formats a resource message; the others take the message as given.
 */
using System;
using BelneVel.Update.Core.Packages;
using BelneVel.Update.Core.Properties;

namespace BelneVel.Update.Core
{
    public class PackageNotRequiredException : Exception
    {
        /// <summary>
        /// The package is shown as "name (version)": "Core" and "2.1" give "Core (2.1)". A null
        /// part becomes empty text in the concatenation.
        /// </summary>
        public PackageNotRequiredException(string packageName, string packageVersion) : this(
            string.Format(Resources.PackageNotRequiredException, packageName + " (" + packageVersion + ")"), packageName, packageVersion)
        {
        }

        public PackageNotRequiredException(string message, string packageName, string packageVersion) : base(message)
        {
            PackageName = packageName;
            PackageVersion = packageVersion;
        }

        public PackageNotRequiredException(string message, Exception innerException, string packageName, string packageVersion) : base(
            message, innerException)
        {
            PackageName = packageName;
            PackageVersion = packageVersion;
        }

        public string PackageName { get; }
        public string PackageVersion { get; }
    }
}
