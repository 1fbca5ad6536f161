using JetBrains.Annotations;
using System;

namespace BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement.OptionPackageFinder
{
    /// <summary>
    /// The result of a <see cref="OptionPackageFinderManager.FindPackage(string)"/> command.
    /// </summary>
    public sealed class PackageFindResult
    {
        /// <summary>
        /// Initializes a new instance of <see langword="class"/> <see cref="PackageFindResult"/>.
        /// </summary>
        /// <param name="optionPackage">The instance of <see cref="LandaliaOptionPackage"/>.</param>
        /// <param name="packagePlace"><see cref="OptionPackage.PackagePlace"/>.</param>
        /// <param name="expectedVersion">The version given in the OID.txt file. </param>
        /// <exception cref="ArgumentNullException">Thrown if the <see cref="OptionPackage"/> or the <paramref name="expectedVersion"/> are null.</exception>
        public PackageFindResult([NotNull] LandaliaOptionPackage optionPackage, PackagePlace packagePlace, [NotNull] Version expectedVersion)
        {
            // Both checks run before any property is set, so a result never holds a null package
            // or a null version; the ordering by ExpectedVersion relies on that.
            OptionPackage = optionPackage ?? throw new ArgumentNullException(nameof(optionPackage));
            // PackagePlace is a value type, so there is no null check; its ordinal value is used
            // to break ties between equal versions.
            PackagePlace = packagePlace;
            // For example, results 2.1 and 2.0 sort with 2.1 first, and only when versions are
            // equal does PackagePlace decide.
            ExpectedVersion = expectedVersion ?? throw new ArgumentNullException(nameof(expectedVersion));
        }

        /// <summary>
        /// Gets the expected version of the package. Is the version given in the OID.txt file. 
        /// </summary>
        public Version ExpectedVersion
        {
            get;
        }

        /// <summary>
        /// Gets the option package.
        /// </summary>
        public LandaliaOptionPackage OptionPackage
        {
            get;
        }

        /// <summary>
        /// Gets the package file path.
        /// </summary>
        public string PackageFile => OptionPackage.Path;

        /// <summary>
        /// Gets <see cref="OptionPackage.PackagePlace"/>.
        /// </summary>
        public PackagePlace PackagePlace
        {
            get;
        }
    }
}
