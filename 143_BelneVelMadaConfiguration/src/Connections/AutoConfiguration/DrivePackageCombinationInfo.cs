using JetBrains.Annotations;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BelneVel.MadaConfiguration.Connections.AutoConfiguration
{
    /// <summary>A drive package combination.</summary>
    internal class DrivePackageCombinationInfo
    {
        #region Private fields

        /// <summary>All combined packages.</summary>
        private readonly IList<DrivePackageInfo> allpackages;

        /// <summary>The packages that fit to controller.</summary>
        private readonly IList<DrivePackageInfo> controllerPackages;

        /// <summary>The packages that fit to drive boxes.</summary>
        private readonly IList<DrivePackageInfo> driveBoxPackages;

        #endregion

        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="DrivePackageCombinationInfo" /> class.</summary>
        /// <param name="controllerPackages">The drive packages fit to controller.</param>
        /// <param name="driveBoxPackages">The drive box packages.</param>
        public DrivePackageCombinationInfo([NotNull] IList<DrivePackageInfo> controllerPackages, [CanBeNull] params DrivePackageInfo[] driveBoxPackages)
        {
            // The controller list is kept as passed, not copied, so later changes by the caller
            // show through ControllerPackages and do not update Packages.
            this.controllerPackages = controllerPackages;
            // The drive box packages are copied, and null becomes an empty list, so
            // DriveBoxPackages is never null.
            this.driveBoxPackages = driveBoxPackages != null ? new List<DrivePackageInfo>(driveBoxPackages) : new List<DrivePackageInfo>();

            // Packages lists the controller packages first and then the box packages, each part
            // ordered from the most components to the fewest; the order is fixed here in the
            // constructor.
            allpackages = controllerPackages.OrderByDescending(d => d.AllComponents.Count).Concat(this.driveBoxPackages.OrderByDescending(d => d.AllComponents.Count)).ToList();
        }

        #endregion

        #region Properties

        /// <summary>Gets the controller packages.</summary>
        [NotNull]
        public IList<DrivePackageInfo> ControllerPackages => controllerPackages;

        /// <summary>Gets the controller boxes.</summary>
        [NotNull]
        public IList<DrivePackageInfo> DriveBoxPackages => driveBoxPackages;

        /// <summary>Gets all packages.</summary>
        [NotNull]
        public IList<DrivePackageInfo> Packages => allpackages;

        #endregion

        #region Public methods

        /// <summary>Returns a <see cref="System.String" /> that represents this instance.</summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        [NotNull]
        public override string ToString()
        {
            var builder = new StringBuilder($"{ControllerPackages.Count} Packages: ");
            builder.Append(string.Join(",", ControllerPackages));
            if (DriveBoxPackages.Any()) {
                builder.Append($" with {DriveBoxPackages.Count} drive box(es): {string.Join(", ", DriveBoxPackages)}");
            }

            return builder.ToString();
        }

        #endregion
    }
}
