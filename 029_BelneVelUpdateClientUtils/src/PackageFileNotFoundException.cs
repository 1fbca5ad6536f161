using System;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using BelneVel.Update.ClientUtils.FileLoading.Packages;

namespace BelneVel.Update.ClientUtils
{
    /// <summary>
    /// The exception that is thrown when a package file to upload does not exist.
    /// </summary>
    [Serializable]
    public class PackageFileNotFoundException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PackageFileNotFoundException"/> class.
        /// </summary>
        /// <param name="packageFile">The package file that does not exist.</param>
        public PackageFileNotFoundException([NotNull] IPackageFile packageFile)
        {
            // Every public constructor requires the package file, so an instance built through
            // them always carries the file it reports.
            this.PackageFile = packageFile ?? throw new ArgumentNullException(nameof(packageFile));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PackageFileNotFoundException"/> class.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="packageFile">The package file that does not exist.</param>
        public PackageFileNotFoundException(string message, [NotNull] IPackageFile packageFile)
            : base(message)
        {
            // The message is passed to the base exception; a null package file still throws before
            // the instance is usable.
            this.PackageFile = packageFile ?? throw new ArgumentNullException(nameof(packageFile));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PackageFileNotFoundException"/> class.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="packageFile">The package file that does not exist.</param>
        /// <param name="innerException">The inner exception.</param>
        public PackageFileNotFoundException(string message, [NotNull] IPackageFile packageFile, Exception innerException)
            : base(message, innerException)
        {
            // The inner exception is kept as the cause, while the package file stays mandatory as
            // in the other constructors.
            this.PackageFile = packageFile ?? throw new ArgumentNullException(nameof(packageFile));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PackageFileNotFoundException"/> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
        protected PackageFileNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Gets the package file that does not exist.
        /// </summary>
        /// <value>
        /// The package file that does not exist.
        /// </value>
        [NotNull]
        public IPackageFile PackageFile { get; }
    }
}
