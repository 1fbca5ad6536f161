/*
 * Immutable model of one bus instance from the safety bus description. It holds the driver name,
 * the shared memory name, the user and system config file names, the user config flag and the
 * devices. The constructor rejects null strings and a null device sequence but accepts empty
 * strings. The numeric driver id is derived from the name each time it is read.
 */
namespace BelneVel.SafetyBusconfigService.Infrastructure.SafetyBusDescription.Model
{
    using System;
    using System.Collections.Generic;

    public class SafetyBusDescriptionBus : ISafetyBusDescriptionBus
    {
        #region Constructors

        public SafetyBusDescriptionBus(
            string busDriverName,
            string sharedMemoryName,
            string userConfigFileName,
            string systemConfigFileName,
            BusInstanceUserConfigFlag userConfigFlag,
            IEnumerable<ISafetyBusDescriptionDevice> devices)
        {
            if (busDriverName == null)
            {
                throw new ArgumentNullException("busDriverName");
            }
            if (sharedMemoryName == null)
            {
                throw new ArgumentNullException("sharedMemoryName");
            }
            if (userConfigFileName == null)
            {
                throw new ArgumentNullException("userConfigFileName");
            }
            if (systemConfigFileName == null)
            {
                throw new ArgumentNullException("systemConfigFileName");
            }
            if (devices == null)
            {
                throw new ArgumentNullException("devices");
            }

            this.BusDriverName = busDriverName;
            this.SharedMemoryName = sharedMemoryName;
            this.UserConfigFileName = userConfigFileName;
            this.SystemConfigFileName = systemConfigFileName;
            this.UserConfigFlag = userConfigFlag;
            // The sequence is stored as given; the provider passes an unmaterialized Select, so
            // each enumeration of Devices parses the device elements again.
            this.Devices = devices;
        }

        #endregion Constructors
        #region Properties

        /// <summary>
        /// Computed on every read rather than at construction, so an unknown driver name only
        /// throws when this property is first used; for example, "PROFINET" yields 3.
        /// </summary>
        public uint BusDriverId
        {
            get
            {
                return GetBusDriverId(this.BusDriverName);
            }
        }

        public string BusDriverName { get; }

        public IEnumerable<ISafetyBusDescriptionDevice> Devices { get; }

        public string SharedMemoryName { get; }

        public string SystemConfigFileName { get; }

        public string UserConfigFileName { get; }

        public BusInstanceUserConfigFlag UserConfigFlag { get; }

        #endregion Properties
        #region Methods

        /// <summary>
        /// Uses string ==, an exact, case-sensitive comparison: "profinet" or the empty string
        /// supplied for a missing BusDriver attribute reaches the exception.
        /// </summary>
        private static uint GetBusDriverId(string busDriver)
        {
            if (busDriver == SafetyBusconfigConstants.BusDriverNameGeneric)
            {
                return 0;
            }

            if (busDriver == SafetyBusconfigConstants.BusDriverNameVio)
            {
                return 1;
            }

            if (busDriver == SafetyBusconfigConstants.BusDriverNameKcp)
            {
                return 2;
            }

            if (busDriver == SafetyBusconfigConstants.BusDriverNameProfinet)
            {
                return 3;
            }

            if (busDriver == SafetyBusconfigConstants.BusDriverNameEtherCat)
            {
                return 4;
            }

            if (busDriver == SafetyBusconfigConstants.BusDriverNameEtherNetIp)
            {
                return 5;
            }

            throw new SafetyBusconfigException("Invalid 'BusDriver' value in safety bus description found: " + busDriver);
        }

        #endregion Methods
    }
}
