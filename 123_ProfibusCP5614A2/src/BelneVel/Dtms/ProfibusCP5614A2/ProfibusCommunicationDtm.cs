/*
 * Gateway master DTM for the device named "CP 5614 A2". It holds the master's bus parameters and a
 * per-child settings dictionary keyed by system tag, and it writes them out as one configuration
 * file. Each parameter setter that changes a value brackets the write between
 * WaitForParameterAccess and ReleaseParameterAccess(true). AddChild, RemoveChild and the
 * DeviceSettings setter use the same bracket. Initialize builds the 488 I/O channels before base
 * initialization runs. Its communication channel calls CanAdd and CanRemove and forwards child add
 * and remove events here.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Jigfdt.Fdt100;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Common.Interfaces.Profibus;
using BelneVel.Dtms.Common.Profibus;
using BelneVel.Dtms.ProfibusCP5614A2.Resources;
using BelneVel.Dtms.ProfibusCP5614A2.UserInterface;
using BelneVel.Dtms.ProfibusCP5614A2.Xml;

namespace BelneVel.Dtms.ProfibusCP5614A2
{
    [Guid("D7440311-1706-4BCB-9BEA-F133E90BCB66")]
    [SupportsDevice("CP 5614 A2")]
    [CommunicationChannel(typeof(ProfibusCommunicationChannel), "Profibus IO")]
    [Resources(typeof(ProfibusCP5614A2DtmResources))]
    [FunctionReference(typeof(ProfibusCP5614A2CommunicationSettings))]
    [DeveloperUseOnly]
    [ComVisible(true)]
    public class ProfibusCommunicationDtm : CommunicationDtmBase, IEtherCatProfibusMasterGatewayDtm
    {
        #region Fields

        /// <summary>
        /// Defaults apply until a value is set or restored: slave module address 3, waiting for
        /// slaves on, watchdog 3 (30 ms through WatchdogTimeMs), own device id 1 and baud rate code
        /// 7. The remaining fields start at false or 0.
        /// </summary>
        private uint slaveModulAddress = 3;
        private bool waitForSlaves = true;
        private int watchdogTime = 3;
        private byte deviceId = 1;
        private ushort baudrate = 7;
        private bool checkConfigurationData;
        /// <summary>
        /// Keyed by each child DTM's system tag. Each value carries the bus device id assigned to
        /// that child.
        /// </summary>
        private Dictionary<string, ProfibusDeviceSetting> deviceSettings = new Dictionary<string, ProfibusDeviceSetting>();
        private bool masterUsed;
        private bool onErrorClearOut;
        private bool slaveDataConsistence;
        private bool slaveErrorAction;
        private bool slaveIoDataWidth;
        private int slaveStateTimeout;
        private bool slaveUsed;

        #endregion

        #region Methods

        /// <summary>
        /// Uses a linear search. It resolves each known system tag through the container's topology
        /// and returns the first whose DTM is the same object as device, or null if none matches.
        /// Container must implement IFdtTopology, or the cast throws.
        /// </summary>
        internal string GetSystemTag(IDtm device)
        {
            IFdtTopology fdtTopology = (IFdtTopology)Container;

            string systemTag = null;
            foreach (string currentSystemTag in this.DeviceSettings.Keys)
            {
                if (fdtTopology.GetDtmForSystemTag(currentSystemTag) == device)
                {
                    systemTag = currentSystemTag;
                    break;
                }
            }
            return systemTag;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value describing whether to check the configuration data on startup of the fieldbus master.
        /// </summary>
        [DtmVariable]
        public bool CheckConfigurationData
        {
            get { return this.checkConfigurationData; }
            // When the value is unchanged, the setter neither waits for parameter access nor calls
            // ReleaseParameterAccess. Every DtmVariable setter below follows this pattern.
            set
            {
                if (this.checkConfigurationData != value)
                {
                    this.WaitForParameterAccess();

                    this.checkConfigurationData = value;

                    this.ReleaseParameterAccess(true);
                }
            }
        }
        /// <summary>
        /// Gets or sets the Baudrate.
        /// </summary>
        [DtmVariable]
        public UInt16 Baudrate
        {
            get { return this.baudrate; }
            set
            {
                if (this.baudrate != value)
                {
                    this.WaitForParameterAccess();

                    this.baudrate = value;

                    this.ReleaseParameterAccess(true);
                }
            }
        }
        /// <summary>
        /// Gets or sets the Device-ID (in the subnet).
        /// </summary>
        [DtmPersistency]
        public byte DeviceId
        {
            get { return this.deviceId; }
            // Unlike the DtmVariable setters, this writes straight to the field with no change
            // check and no access bracket.
            set { this.deviceId = value; }
        }
        /// <summary>
        /// Gets or sets the Device-ID (in the subnet).
        /// </summary>
        UInt16 IEtherCatProfibusMasterGatewayDtm.DeviceId
        {
            get { return this.deviceId; }
            // The interface exposes a 16-bit id but the field is a byte. Under the default
            // unchecked context the cast keeps only the low 8 bits, so 300 is stored as 44.
            set { this.deviceId = (byte)value; }
        }
        /// <summary>
        /// Gets or sets a value describing whether Master as slave is activated or not.
        /// </summary>
        [DtmVariable]
        public bool MasterUsed
        {
            get { return this.masterUsed; }
            set
            {
                if (this.masterUsed != value)
                {
                    this.WaitForParameterAccess();

                    this.masterUsed = value;

                    this.ReleaseParameterAccess(true);
                }
            }
        }
        /// <summary>
        /// Gets or sets a value describing whether to clear all outputs on an error.
        /// </summary>
        [DtmVariable]
        public bool OnErrorClearOut
        {
            get { return this.onErrorClearOut; }
            set
            {
                if (this.onErrorClearOut != value)
                {
                    this.WaitForParameterAccess();

                    this.onErrorClearOut = value;

                    this.ReleaseParameterAccess(true);
                }
            }
        }
        /// <summary>
        /// Gets or sets the data consistence for the slaves.
        /// </summary>
        [DtmVariable]
        public bool SlaveDataConsistence
        {
            get { return this.slaveDataConsistence; }
            set
            {
                if (this.slaveDataConsistence != value)
                {
                    this.WaitForParameterAccess();

                    this.slaveDataConsistence = value;

                    this.ReleaseParameterAccess(true);
                }
            }
        }
        /// <summary>
        /// Gets or sets the error action for the slaves.
        /// </summary>
        [DtmVariable]
        public bool SlaveErrorAction
        {
            get { return this.slaveErrorAction; }
            set
            {
                if (this.slaveErrorAction != value)
                {
                    this.WaitForParameterAccess();

                    this.slaveErrorAction = value;

                    this.ReleaseParameterAccess(true);
                }
            }
        }
        /// <summary>
        /// Gets or sets the input ad output data width .
        /// </summary>
        [DtmVariable]
        public bool SlaveIoDataWidth
        {
            get { return this.slaveIoDataWidth; }
            set
            {
                if (this.slaveIoDataWidth != value)
                {
                    this.WaitForParameterAccess();

                    this.slaveIoDataWidth = value;

                    this.ReleaseParameterAccess(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the modul address for the Slave.
        /// </summary>
        [DtmVariable]
        public uint SlaveModulAddress
        {
            get { return this.slaveModulAddress; }
            set
            {
                if (this.slaveModulAddress != value)
                {
                    this.WaitForParameterAccess();

                    this.slaveModulAddress = value;

                    this.ReleaseParameterAccess(true);
                }
            }
        }
        /// <summary>
        /// Gets or sets the Timeout [ms].
        /// </summary>
        [DtmVariable]
        public int SlaveStateTimeout
        {
            get { return this.slaveStateTimeout; }
            set
            {
                if (this.slaveStateTimeout != value)
                {
                    this.WaitForParameterAccess();

                    this.slaveStateTimeout = value;

                    this.ReleaseParameterAccess(true);
                }
            }
        }
        /// <summary>
        /// Gets or sets a value describing whether master as slave is activated or not.
        /// </summary>
        [DtmVariable]
        public bool SlaveUsed
        {
            get { return this.slaveUsed; }
            set
            {
                if (this.slaveUsed != value)
                {
                    this.WaitForParameterAccess();

                    this.slaveUsed = value;

                    this.ReleaseParameterAccess(true);
                }
            }
        }
        /// <summary>
        /// Gets or sets the WaitForSlaves.
        /// </summary>
        [DtmVariable]
        public bool WaitForSlaves
        {
            get { return this.waitForSlaves; }
            set
            {
                if (this.waitForSlaves != value)
                {
                    this.WaitForParameterAccess();

                    this.waitForSlaves = value;

                    this.ReleaseParameterAccess(true);
                }
            }
        }
        /// <summary>
        /// Gets or sets the watchdog time.
        /// </summary>
        [DtmVariable]
        public int WatchdogTime
        {
            get { return this.watchdogTime; }
            set
            {
                if (this.watchdogTime != value)
                {
                    this.WaitForParameterAccess();

                    this.watchdogTime = value;

                    this.ReleaseParameterAccess(true);
                }
            }
        }
        /// <summary>
        /// Gets or sets the watchdog time [ms].
        /// </summary>
        public int WatchdogTimeMs
        {
            // WatchdogTime is kept in 10 ms units. The getter multiplies by 10, and the setter
            // divides with integer truncation, so setting 25 stores 2 and reads back 20.
            get { return this.WatchdogTime * 10; }
            set { this.WatchdogTime = value / 10; }
        }



        protected override bool Initialize(DeviceDescription device)
        {
            // Channels are built before base.Initialize runs. CreateIoChannels deletes existing
            // I/O channels first, so a repeated call does not duplicate them.
            this.CreateIoChannels();            
            return base.Initialize(device);
        }

        /// <summary>
        /// Gets or sets the DeviceSettings.
        /// </summary>
        [DtmPersistency]
        public Dictionary<string, ProfibusDeviceSetting> DeviceSettings
        {
            get { return this.deviceSettings; }
            // Replaces the whole dictionary reference with no equality check, so the access
            // bracket runs on every assignment.
            set
            {
                this.WaitForParameterAccess();

                this.deviceSettings = value;

                this.ReleaseParameterAccess(true);
            }
        }




        internal ProfibusDeviceSetting GetDeviceSettings(IDtm device)
        {
            // If no settings key maps to device, GetSystemTag returns null and the Dictionary
            // indexer throws ArgumentNullException. A tag that is missing from the dictionary
            // throws KeyNotFoundException.
            return DeviceSettings[GetSystemTag(device)];
        }
        
        /// <summary>
        /// Collects every used child id and returns the lowest unused id starting at 2. For
        /// example, used ids {2, 3, 5} give 4. Values below 2 are never returned.
        /// </summary>
        private UInt16 GetFreeDeviceId()
        {
            List<UInt32> deviceIds = new List<UInt32>();
            foreach (ProfibusDeviceSetting setting in this.DeviceSettings.Values)
            {
                deviceIds.Add(setting.DeviceId);
            }

            UInt16 deviceId = 2;
            while (deviceIds.Contains(deviceId))
            {
                deviceId++;
            }
            return deviceId;
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the system tag already has an entry. The
        /// finally block still calls ReleaseParameterAccess, so the earlier wait is always paired
        /// with a release.
        /// </summary>
        internal void AddChild(string systemTag)
        {
            this.WaitForParameterAccess();
            try
            {
                this.deviceSettings.Add(systemTag, new ProfibusDeviceSetting() { DeviceId = GetFreeDeviceId() });
            }
            finally
            {
                this.ReleaseParameterAccess(true);
            }
        }

        /// <summary>
        /// Removing a tag that has no entry changes nothing apart from running the access bracket.
        /// </summary>
        internal void RemoveChild(string systemTag)
        {
            this.WaitForParameterAccess();
            if (this.deviceSettings.ContainsKey(systemTag))
            {
                this.deviceSettings.Remove(systemTag);
            }
            this.ReleaseParameterAccess(true);
        }


        #endregion

        #region Configuration files

        /// <summary>
        /// Exactly one configuration file is reported, at index 0. GetNameOfConfigurationFile
        /// rejects any other index with ArgumentException.
        /// </summary>
        protected override int DetermineNumberOfConfigurationFiles()
        {
            return 1;
        }


        protected override string GetNameOfConfigurationFile(int index)
        {
            if (index == 0)
            {
                return "Config:\\User\\Common\\master.ldb";
            }
            else
            {
                throw new ArgumentException("index");
            }
        }


        protected override byte[] GetContentOfConfigurationFile(int index)
        {
            // Ignores index and always returns LdbHelper's byte serialization of this whole DTM.
            return LdbHelper.LdbToByteArray(this);
        }
        #endregion Configuration files

        #region Add and Remove device handling

        internal bool CanAdd(IDtm dtm)
        {
            // Adding is refused when add and remove is switched off or there is no communication
            // channel. It is also refused when the first channel's child list is null or already
            // holds 125 entries. Only channel 0 is counted, and the dtm argument is not inspected.
            if (!CanAddAndRemove || CommunicationChannels == null || CommunicationChannels.Count == 0)
            {
                return false;
            }
            System.Collections.ObjectModel.ReadOnlyCollection<IDtm> dtms = CommunicationChannels[0].Children;
            if (dtms == null || dtms.Count == 125)
            {
                return false;
            }
            return true;
        }


        internal bool CanRemove(IDtm dtm)
        {
            // Removal depends only on the CanAddAndRemove switch, not on which DTM is passed.
            return CanAddAndRemove;
        }


        /// <summary>
        /// Internal switch that gates both CanAdd and CanRemove. It starts as true through its
        /// backing field below.
        /// </summary>
        internal bool CanAddAndRemove
        {
            get { return this.canAddAndRemove; }
            set { this.canAddAndRemove = value; }
        }

        private bool canAddAndRemove = true;

        #endregion Add and Remove device handling
    }
}
