/*
 * Copies a device controller's firmware version and product class once at construction and exposes
 * them read-only. Later changes on the controller are not reflected, and a null controller throws
 * ArgumentNullException.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.KrcIoAdapter
{
    using JetBrains.Annotations;
    using BelneVel.Atoms.Device;
    using BelneVel.SignalConnection.Common;
    using BelneVel.SignalConnection.Common.Configuration;
    using System;

    public class ControllerInfo : IControllerInfo
    {
        public ControllerInfo([NotNull] IDeviceController deviceController)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException(nameof(deviceController));
            }

            FirmwareVersion = deviceController.FirmwareVersion;
            ProductClass = deviceController.GetProductClass();
        }

        public string FirmwareVersion { get; private set; }

        public ProductClass ProductClass { get; private set; }
    }
}
