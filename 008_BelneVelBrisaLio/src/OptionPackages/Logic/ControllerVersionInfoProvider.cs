/*
 * Finds which controllers in the current cell carry a given option package, and reports each one's
 * controller type and firmware version. GetControllersWithPackage filters the cell's device
 * controllers with IsControllerContainsPackage. It maps the matches through GetKrcType and a
 * parsed Version. The query is lazy, so these steps run only when the result is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using BelneVel.AtomsServicesInterfaces;
using BelneVel.Atoms.Device;
using BelneVel.DeploymentPackage;
using BelneVel.DeploymentPackage.OptionPackage;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    /// <summary>
    /// Facade for accessing data of controllers in project via Atoms.
    /// </summary>
    public class ControllerVersionInfoProvider : IControllerVersionInfoProvider
    {
        #region Constants and Fields

        private const string KssControllerType = "KSS";

        private const string VssControllerType = "VSS";

        private readonly IAtomsServices atomsServices;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ControllerVersionInfoProvider"/> class.
        /// </summary>
        /// <param name="atomsServices"> The atoms Services. </param>
        public ControllerVersionInfoProvider([JetBrains.Annotations.NotNull] IAtomsServices atomsServices)
        {
            if (atomsServices == null)
            {
                throw new ArgumentNullException(nameof(atomsServices));
            }

            this.atomsServices = atomsServices;
        }
        #endregion

        #region Implementation of IControllerVersionInfoProvider

        /// <inheritdoc />
        public IEnumerable<KrcVersionInfo> GetControllersWithPackage(
            [NotNull] OptionPackageInfo optionPackageInfo)
        {
            if (optionPackageInfo == null)
            {
                throw new ArgumentNullException(nameof(optionPackageInfo));
            }

            // Where and Select are deferred. An unknown firmware type or an unparsable firmware
            // version therefore raises its exception during enumeration, not when this method
            // returns. The cell's controllers are also read at that time.
            return this.atomsServices.TheCell.DeviceControllers.Where(x => IsControllerContainsPackage(optionPackageInfo, x))
                .Select(x => new KrcVersionInfo(GetKrcType(x.FirmwareType), new Version(x.FirmwareVersion)));
        }

        #endregion

        #region Private Methods

        private static KrcType GetKrcType(string controllerTypeString)
        {
            // Matching ignores case, so "kss" maps to Krc2 just like "KSS". Any string other than
            // the two constants throws.
            if (controllerTypeString.Equals(KssControllerType, StringComparison.InvariantCultureIgnoreCase))
            {
                return KrcType.Krc2;
            }

            if (controllerTypeString.Equals(VssControllerType, StringComparison.InvariantCultureIgnoreCase))
            {
                return KrcType.Eremote;
            }

            throw new InvalidOperationException("Unknown controller type.");
        }

        private static bool IsControllerContainsPackage(OptionPackageInfo optionInProject, IDeviceController deviceController)
        {
            // A controller matches when any of its options has the package name, ignoring case,
            // and a MinVersion equal to the package version. A higher or lower MinVersion does not
            // count.
            return deviceController.Options.Any(
                o => o.Identifier.Equals(optionInProject.Name, StringComparison.InvariantCultureIgnoreCase)
                     && o.MinVersion == optionInProject.Version);
        }

        #endregion
    }
}
