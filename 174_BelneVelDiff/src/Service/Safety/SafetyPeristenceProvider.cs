/*
 * Builds a safety persistence object for one controller. It joins a cached device description
 * repository and a safety bus description provider through a mediator, and adds a new description
 * factory. Both sources are found relative to the assembly directory.
 */
using JetBrains.Annotations;
using System;
using System.Globalization;
using BelneVel.Atoms.Device;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.Descriptions;
using BelneVel.SafetyBusconfigService.Infrastructure.SafetyBusDescription;
using System.IO;

namespace BelneVel.Diff.Service.Safety
{
    class SafetyPeristenceProvider : ISafetyPersistenceProvider
    {
        #region Public Methods and Operators

        public ISafetyPersistence GetSafetyPersistence([NotNull] IDeviceController controller)
        {
            if (controller == null)
            {
                throw new ArgumentNullException(nameof(controller));
            }

            var deviceDescriptionRepository = DeviceDescriptionRepositoryCache.GetCachedRepository(SCHelpers.GetAssemblyDir(), CultureInfo.CurrentUICulture);
            // The firmware version string is parsed by System.Version, so a string not in
            // major.minor[.build[.revision]] form throws here.
            SafetyBusDescriptionProvider safetyBusDescriptionProvider = new SafetyBusDescriptionProvider(Path.Combine(SCHelpers.GetAssemblyDir(), "Config"), new Version(controller.FirmwareVersion));
            return new SafetyPersistence(controller, new BusDescriptionMediator(safetyBusDescriptionProvider, deviceDescriptionRepository), new SafetyDescriptionFactory());
        }

        #endregion Public Methods and Operators
    }
}
