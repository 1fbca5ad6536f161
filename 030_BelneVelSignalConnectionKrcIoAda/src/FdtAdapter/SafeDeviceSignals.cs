using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using JetBrains.Annotations;
using BelneVel.AtomsServices;
using BelneVel.Atoms.Device;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.BusConfiguration;
using BelneVel.SafetyConfig.Common.Descriptions;
using BelneVel.SafetyConfig.Common.Descriptions.Model;
using BelneVel.SafetyBusconfigService.Infrastructure.SafetyBusDescription;

namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter
{
    /// <summary>
    /// Decides which signal packets of one device are safety packets. The repository and the
    /// complete safety bus description are static, so every instance after the first reuses what
    /// the first valid instance loaded.
    /// </summary>
    internal class SafeDeviceSignals : ISafeDeviceSignals
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SafeDeviceSignals"/> class.
        /// </summary>
        /// <param name="serviceProvider">The service provider.</param>
        /// <param name="dtm">FDT DTM proxy, containing device identification.</param>
        /// <param name="firmwareVersion">The FW version.</param>
        /// <param name="sharedMemoryName">Shared memory name of the field bus.</param>
        /// <param name="busDescriptionFileDirectory">Optional directory containing the safety configuration .xml files.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        internal SafeDeviceSignals([NotNull] IServiceProvider serviceProvider, [NotNull] IDtmProxy dtm, [NotNull] Version firmwareVersion, string sharedMemoryName, string busDescriptionFileDirectory = null)
        {
            if (serviceProvider == null) { throw new ArgumentNullException("serviceProvider"); }
            if (dtm == null) { throw new ArgumentNullException("dtm"); }
            if (firmwareVersion == null) { throw new ArgumentNullException("firmwareVersion"); }
            if (sharedMemoryName == null) { throw new ArgumentNullException("sharedMemoryName"); }

            // When the identification cannot be read, the rest of the setup is skipped, so
            // SharedMemoryName stays null and the static descriptions may stay unloaded.
            this.IsValid = this.CheckAndInitDeviceIdentification(dtm);

            if (this.IsValid)
            {
                this.SharedMemoryName = sharedMemoryName;
                // A null or empty directory falls back to the "Config" folder beside the executing
                // assembly.
                this.busDescriptionFileDirectory = string.IsNullOrEmpty(busDescriptionFileDirectory)
                                                       ? Path.Combine(SCHelpers.GetAssemblyDir(), "Config")
                                                       : busDescriptionFileDirectory;
                // Must run after SharedMemoryName and busDescriptionFileDirectory are set, because
                // the first call builds the static bus description from that directory.
                this.InitDevDescrRepositoryAndCompleteSafetyBusDescription(firmwareVersion, serviceProvider);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SafeDeviceSignals"/> class.
        /// </summary>
        /// <param name="serviceProvider">The service provider.</param>
        /// <param name="dtm">FDT DTM proxy, containing device identification.</param>
        /// <param name="firmwareVersion">The FW version.</param>
        /// <param name="sharedMemoryName">Shared memory name of the field bus server.</param>
        /// <param name="deviceController">The device controller.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        internal SafeDeviceSignals([NotNull] IServiceProvider serviceProvider, [NotNull] IDtmProxy dtm, [NotNull] Version firmwareVersion, string sharedMemoryName, IDeviceController deviceController)
        {
            if (serviceProvider == null) { throw new ArgumentNullException("serviceProvider"); }
            if (dtm == null) { throw new ArgumentNullException("dtm"); }
            if (firmwareVersion == null) { throw new ArgumentNullException("firmwareVersion"); }
            if (sharedMemoryName == null) { throw new ArgumentNullException("sharedMemoryName"); }

            this.IsValid = this.CheckAndInitDeviceIdentification(dtm);
            // Stored before the initialisation call so the mediator can be built with this
            // controller; this constructor leaves busDescriptionFileDirectory null.
            this.controller = deviceController;

            if (this.IsValid)
            {
                this.SharedMemoryName = sharedMemoryName;
                this.InitDevDescrRepositoryAndCompleteSafetyBusDescription(firmwareVersion, serviceProvider);
            }
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the signal packets that are safety relevant.
        /// </summary>
        /// <returns>The signal packets that are safety relevant or null, if the safety signals could not be determined.</returns>
        public List<SignalPacket> SignalPackets { get { return this.signalPackets ?? (this.signalPackets = this.GetSafeDeviceSignals()); } }

        /// <summary>
        /// Gets a value indicating whether the safe signal were successfully retrieved.
        /// </summary>
        /// <returns>True if the signals could be determined.</returns>
        public bool IsValid { get; private set; }

        /// <summary>
        /// Gets the name of the shared memory of the field bus server of the safe device.
        /// </summary>
        /// <value>The name of the shared memory.</value>
        public string SharedMemoryName { get; private set; }

        /// <summary>
        /// Gets the vendor identifier for the safe device to determine, if the device is located on a safety bus.
        /// </summary>
        public uint VendorId { get { return this.vendorId; } }

        /// <summary>
        /// Gets the product identifier for the safe device to determine, if the device is located on a safety bus.
        /// </summary>
        public uint ProductId { get { return this.productId; } }

        /// <summary>
        /// Gets the revision for the safe device to determine, if the device is located on a safety bus.
        /// </summary>
        public uint Revision { get { return this.revision; } }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Checks and inits the device identification, that holds vender ID, product ID and revision.
        /// </summary>
        /// <param name="dtm">The FDT DTM proxy to get the identification information.</param>
        /// <returns>True on success, otherwise false.</returns>
        private bool CheckAndInitDeviceIdentification(IDtmProxy dtm)
        {
            // Only the first identification entry is used; a missing or empty list marks the
            // instance invalid.
            if (dtm.DeviceIdentifications == null || dtm.DeviceIdentifications.DeviceIdentificationList == null ||
                dtm.DeviceIdentifications.DeviceIdentificationList.Count == 0) { return false; }

            IDeviceIdentification deviceIdentification = dtm.DeviceIdentifications.DeviceIdentificationList[0];

            // Vendor, product and revision must each parse as an unsigned decimal number,
            // otherwise the instance is invalid and the later fields keep their defaults.
            if (!uint.TryParse(deviceIdentification.IdManufacturer.Value, out this.vendorId)) { return false; }
            if (!uint.TryParse(deviceIdentification.IdTypeID.Value, out this.productId)) { return false; }
            if (!uint.TryParse(deviceIdentification.IdHardwareRevision.Value, out this.revision)) { return false; }

            return true;
        }

        private DeviceDescription GetSafeDeviceDescription()
        {
            // Returns null when no bus description was loaded or the device is not found on the
            // bus with its shared memory name.
            if (SafeDeviceSignals.completeSafetyBusDescription == null || this.IsDeviceInIncorrectSafetyBus()) { return null; }

            // The lookup uses the revision as well, while the bus check only matches vendor and
            // product.
            return SafeDeviceSignals.deviceDescriptionRepository.GetDevice(this.vendorId, this.productId, this.revision);
        }

        private List<SignalPacket> GetSafeDeviceSignals()
        {
            DeviceDescription safeDeviceDescription = this.GetSafeDeviceDescription();
            if (safeDeviceDescription == null) { return null; }

            // Only packets flagged as safety packets are kept; the list may be empty.
            return safeDeviceDescription.SignalPackets.Where(x => x.IsSafetyPacket).ToList();
        }

        private void InitDevDescrRepositoryAndCompleteSafetyBusDescription(Version firmwareVersion, IServiceProvider serviceProvider)
        {
            // Filled once for the process; later instances ignore their own service provider.
            if (SafeDeviceSignals.deviceDescriptionRepository == null)
            {
                SafeDeviceSignals.deviceDescriptionRepository = serviceProvider.GetService<IDeviceDescriptionRepository>();
            }

            // Built only once, so the firmware version, directory and controller of the first
            // instance decide the description for all instances.
            if (SafeDeviceSignals.completeSafetyBusDescription == null)
            {
                var busDescriptionProvider = new SafetyBusDescriptionProvider(this.busDescriptionFileDirectory, firmwareVersion);

                SafeDeviceSignals.completeSafetyBusDescription =
                    this.controller == null
                        ? new BusDescriptionMediator(busDescriptionProvider, SafeDeviceSignals.deviceDescriptionRepository)
                              .GetSafetyBusDevices(true)
                        : new BusDescriptionMediator(busDescriptionProvider, SafeDeviceSignals.deviceDescriptionRepository, this.controller).GetSafetyBusDevices(true);
            }
        }

        /// <summary>
        /// Determines whether the safe device was configured to the wrong safety bus.
        /// </summary>
        /// <returns>True, if the device was configured on the wrong safety bus.</returns>
        private bool IsDeviceInIncorrectSafetyBus()
        {
            // The configured shared memory name carries one extra leading character, which is
            // dropped before comparing; a name shorter than one character would make Substring
            // throw.
            FieldBus<SafetyDevice> safetyBus = SafeDeviceSignals.completeSafetyBusDescription.FirstOrDefault(
                x => x.SharedMemoryName.Substring(1).Equals(this.SharedMemoryName));

            // True when no bus has the device's shared memory name or that bus lists no device
            // with the same vendor and product.
            return safetyBus == null ||
                   !safetyBus.Devices.Any(
                       device =>
                       device.Description.Vendor.Id == this.vendorId && device.Description.ProductId == this.productId);
        }

        #endregion Methods

        #region Fields

        private static IList<FieldBus<SafetyDevice>> completeSafetyBusDescription;
        private static IDeviceDescriptionRepository deviceDescriptionRepository;
        private readonly string busDescriptionFileDirectory;
        private readonly IDeviceController controller;
        private uint productId;
        private uint revision;
        private List<SignalPacket> signalPackets;
        private uint vendorId;

        #endregion Fields
    }
}
