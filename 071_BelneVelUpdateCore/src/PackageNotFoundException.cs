/*
 * Exception that carries the identifier of a package that could not be found. The short
 * constructor builds its message from a resource format string and the package's "Name (Version)"
 * text.
 */
using System;
using BelneVel.Update.Core.Packages;
using BelneVel.Update.Core.Properties;

namespace BelneVel.Update.Core
{
    public class PackageNotFoundException : Exception
    {
        /// <summary>
        /// A null package formats as empty text in the message.
        /// </summary>
        public PackageNotFoundException(IPackageIdentifier package) : this(
            string.Format(Resources.PackageNotFoundException, package.ToDisplayString()), package)
        {
        }

        public PackageNotFoundException(string message, IPackageIdentifier package) : base(message)
        {
            Package = package;
        }

        public PackageNotFoundException(string message, Exception innerException, IPackageIdentifier package) : base(
            message, innerException)
        {
            Package = package;
        }

        public IPackageIdentifier Package { get; }
    }
}
