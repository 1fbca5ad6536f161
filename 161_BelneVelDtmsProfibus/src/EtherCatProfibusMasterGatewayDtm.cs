/*
 * Configures an EtherCAT-connected PROFIBUS master gateway that keeps one ProfibusDeviceSetting
 * per child system tag and hands out device ids as children are added. AddChild and RemoveChild
 * keep DeviceSettings in step with the base class's child handling. GetSystemTag maps a child DTM
 * back to its tag through the container topology, and GetDeviceSettings and GetDeviceId build on
 * that lookup. GetDeviceData turns a child's busMasterConfigurationPart into a generated byte
 * block with fixed header fields, and GetF800Bytes picks a fixed block for the selected Baudrate.
 * Writes to the DTM's parameters are bracketed by WaitForParameterAccess and
 * ReleaseParameterAccess.
 */
namespace BelneVel.Dtms.Profibus
{
    using BelneVel.Dtms.Base;
    using BelneVel.Dtms.Base.Attributes;
    using BelneVel.Dtms.Common;
    using BelneVel.Dtms.Common.Interfaces.Devicenet;
    using BelneVel.Dtms.Common.Interfaces.Profibus;
    using BelneVel.Dtms.Common.Profibus;
    using BelneVel.Dtms.Common.Xml;
    using BelneVel.Dtms.EtherCat;
    using BelneVel.Dtms.EtherCat.UserInterface;
    using BelneVel.Dtms.Profibus.UserInterface;
    using Jigfdt.Fdt100;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Guid("49A54986-8A00-48e6-8A31-4A83E36D86DA")]
    [CommunicationChannel(typeof(ProfibusCommunicationChannel), "Profibus IO")]
    [DeviceDescriptionFilenamePattern("^Beckhoff\\sEL6xxx\\.xml$", "EtherCAT Slave Information", "*.xml")]
    [DeviceDescriptionFilenamePattern("^Beckhoff\\sEL67xx\\.xml$", "EtherCAT Slave Information 1", "*.xml")]
    [DeviceDescriptionPath("ESI")]
    [BusProtocol(BusProtocols.Profibus, PhysicalLayers.EtherCat)]
    [FunctionReference(typeof(EtherCatProfibusMasterGatewaySettings))]
    [FunctionReference(typeof(DeviceDiagnostics))]
    [SchemaPath(BusProtocols.ProfibusDpV1, @"XmlSchemas\Profibus")]
    [SchemaPath(BusProtocols.ProfibusDpV0, @"XmlSchemas\Profibus")]
    public class EtherCatProfibusMasterGatewayDtm : EtherCatProfibusGatewayDtmBase, IEtherCatProfibusMasterGatewayDtm, IUpdateUserDefinedBus
    {
        /// <summary>
        /// When false, CanAdd and CanRemove refuse every child, however many are present.
        /// </summary>
        bool canAddAndRemove = true;
        /// <summary>
        /// Defaults to 1, below 2, the first id that GetFreeDeviceId gives a child; GetFreeDeviceId
        /// does not look at this value.
        /// </summary>
        ushort deviceId = 1;
        /// <summary>
        /// Keyed by child system tag. GetSystemTag scans these keys, so a child without an entry
        /// has no tag, id or settings here.
        /// </summary>
        Dictionary<string, ProfibusDeviceSetting> deviceSettings = new Dictionary<string, ProfibusDeviceSetting>();
        /// <summary>
        /// Holds the byte of a BaudrateValue member; GetF800Bytes throws for any byte that is not
        /// one of its listed cases.
        /// </summary>
        byte baudrate = (byte)BaudrateValue.Kbps1500;

        /// <summary>
        /// A value indicating whether the ADS server should be enabled
        /// </summary>
        bool activateAds;

        /// <summary>
        /// A value indicating whether the ADS server should be enabled
        /// </summary>
        [DtmVariable]
        public bool ActivateAds
        {
            get
            {
                return activateAds;
            }
            set
            {
                // Only a real change goes through the parameter-access calls, so assigning the
                // current value leaves the parameters untouched.
                if (activateAds != value)
                {
                    WaitForParameterAccess();
                    activateAds = value;
                    ReleaseParameterAccess(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the communication rate
        /// </summary>
        [DtmVariable]
        public byte Baudrate
        {
            get
            {
                return this.baudrate;
            }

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

        public override bool ContainsChild(string systemTag)
        {
            // SetDeviceSettings stores null when its argument is not a Dictionary<string,
            // ProfibusDeviceSetting>, and this check keeps ContainsChild from throwing in that
            // case.
            if (deviceSettings != null)
            {
                return DeviceSettings.ContainsKey(systemTag);
            }

            return false;
        }

        [DtmPersistency]
        public ushort DeviceId
        {
            get
            {
                return this.deviceId;
            }

            set
            {
                // Unlike ActivateAds and Baudrate, this setter writes even when the value is
                // unchanged.
                this.WaitForParameterAccess();
                this.deviceId = value;
                this.ReleaseParameterAccess(true);
            }
        }

        [DtmPersistency]
        public Dictionary<string, ProfibusDeviceSetting> DeviceSettings
        {
            get
            {
                return this.deviceSettings;
            }

            set
            {
                // Replaces the whole map at once, so GetSystemTag and ContainsChild see only the
                // new keys afterwards.
                this.WaitForParameterAccess();
                this.deviceSettings = value;
                this.ReleaseParameterAccess(true);
            }
        }

        /// <summary>
        /// Neither persisted nor wrapped in parameter access; it only gates CanAdd and CanRemove.
        /// </summary>
        internal bool CanAddAndRemove
        {
            get
            {
                return this.canAddAndRemove;
            }

            set
            {
                this.canAddAndRemove = value;
            }
        }

        internal override BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.signalType InputDirection
        {
            get
            {
                // The slave gateway returns output for the same property.
                return BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.signalType.input;
            }
        }

        public override void AddChild(string systemTag)
        {
            this.WaitForParameterAccess();
            // The setting is stored before base.AddChild runs, so the new id is already taken in
            // the map. Dictionary.Add throws ArgumentException if the tag is already present.
            // Example: with children holding ids 2 and 4, the new child gets 3.
            this.deviceSettings.Add(systemTag, new ProfibusDeviceSetting { DeviceId = this.GetFreeDeviceId() });
            ReleaseParameterAccess(true);
            base.AddChild(systemTag);
        }

        internal override bool CanAdd(IDtm dtm)
        {
            if (!CanAddAndRemove)
            {
                return false;
            }

            // Without a first communication channel there is nowhere to attach a child.
            if (CommunicationChannels == null || CommunicationChannels.Count == 0)
            {
                return false;
            }

            var nums = CommunicationChannels[0].Children;
            // Caps the first channel at 125 children; a null child list also refuses the add.
            if (nums == null || nums.Count == 125)
            {
                return false;
            }

            return true;
        }

        internal override bool CanRemove(IDtm dtm)
        {
            return CanAddAndRemove;
        }

        internal override byte[] GetDeviceData(IDtm device)
        {
            var parameters = this.GetParameters(device);

            // All parameters are read from the real ESC EEProm
            // All parameters are encoded as LittleEndian
            var deviceId = this.GetDeviceId(device);
            // The EtherCAT section length is read at offset 16 of this part, and the PROFIBUS
            // section length is read right after that section.
            var part = parameters.DtmDevice.BusInformation[0].MasterSlaveBus.busMasterConfigurationPart;
            // deviceTypeId is written below high byte first, unlike the device id.
            var typeId = parameters.fdt_DtmDeviceType.deviceTypeId;
            // Example: if the value at 16 is 40, the PROFIBUS length is read at 56. The copy below
            // then takes 31 bytes from offset 25 and, when the PROFIBUS length exceeds 2, appends
            // bytes starting at offset 58.
            var ecatSize = (int)part.ReadUint(16);

            // Profibus specific settings
            var pbSize = (int)part.ReadUint(16 + ecatSize);

            // Profibus generated part
            using (var ret = new MemoryStream())
            {
                // Domain size
                // (UInt16 0x2D, UInt16 Device ID, UInt32 0x00, UInt16 0x00, UInt16 0x00, UInt16 0x01A8, 0x00),
                ret.WriteBytes(0x2D, 0);
                // Device id is written low byte first.
                ret.WriteBytes((byte)deviceId, (byte)(deviceId >> 8));
                ret.WriteBytes(0, 0, 0, 0);
                ret.WriteBytes(0, 0);
                ret.WriteBytes(0, 0);
                // With the lines above this makes an 18-byte header. Then come 8 single bytes, 2
                // extension bytes, 6 board bytes, 2 type bytes and a revision byte, so the copied
                // configuration starts at output offset 37.
                ret.WriteBytes(0, 0, 0xA8, 0x01, 0x00, 0x00);

                // (UInt16 ModuleConfiguration, UInt16 CardConfiguration, UInt16 InputDomainSize, UInt16 OutputDomainSize, UInt16 AlarmGroup, byte Reserved),
                ret.WriteBytes(0x80);
                ret.WriteBytes(0xF0);
                ret.WriteBytes(0x00);
                ret.WriteBytes(0x00);
                ret.WriteBytes(0x00);
                ret.WriteBytes(0x00);
                // Both sizes are cut to one byte each, so a section length above 257 wraps.
                ret.WriteBytes((byte)(ecatSize - 2));
                ret.WriteBytes((byte)(pbSize - 2));

                // (UInt16 ExtensionAddressOffset, UInt16 ExtensionSize)
                ret.WriteBytes(0, 0);

                // (UInt16 HardwareType, UInt16 SoftwareType, UInt16 MajorHWRelease, byte MinorHWRelease, byte MajorSWRelease, byte MinorSWRelease, UInt16 AddressingMode, uint VendorID, UInt16 DeviceType, UInt32 DeviceSerialNumber, UInt16 SMMDeviceType);
                // Communication Board Function/Device Name softwareType 0x0014
                ret.WriteBytes(0x00, 0x00, 0x88, 0x01, 0x14, 0x0B);

                // DeviceType
                ret.WriteBytes((byte)(typeId >> 8), (byte)typeId);
                // RevisionNumber
                ret.WriteBytes(0);

                // busMasterConfigurationPart
                ret.WriteBytes(part.ReadBytes(25, ecatSize - 9));
                // The PROFIBUS section is appended only when its stored length exceeds 2. Its copy
                // starts 2 bytes past the offset its length was read from.
                if (pbSize > 2)
                {
                    ret.WriteBytes(part.ReadBytes(15 + ecatSize + 3, pbSize - 2));
                }

                ret.Position = 0;
                return ret.ToArray();
            }
        }

        internal override byte[] GetF800Bytes()
        {
            // Each of the nine supported rates yields its own fixed 28-byte array, with the low
            // byte of DeviceId at index 2. Any other Baudrate throws ArgumentException.
            switch (this.Baudrate)
            {
                case (byte)BaudrateValue.Kbps12000:
                    return new byte[] { 0x11, 0x00, (byte)this.DeviceId, 9, 0xE8, 0x03, 0x0B, 0x00, 0x20, 0x03, 0x09, 0x10, 0x64, 0x7E, 0x04, 0x01, 0x28, 0x00, 4, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                case (byte)BaudrateValue.Kbps6000:
                    return new byte[] { 0x11, 0x00, (byte)this.DeviceId, 8, 0x58, 0x02, 0x0B, 0x00, 0xC2, 0x01, 0x06, 0x08, 0x64, 0x7E, 0x03, 0x01, 0x28, 0x00, 6, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                case (byte)BaudrateValue.Kbps3000:
                    return new byte[] { 0x11, 0x00, (byte)this.DeviceId, 7, 0x90, 0x01, 0x0B, 0x00, 0xFA, 0x00, 0x03, 0x04, 0x64, 0x7E, 0x02, 0x01, 0x28, 0x00, 8, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                case (byte)BaudrateValue.Kbps1500:
                    return new byte[] { 0x11, 0x00, (byte)this.DeviceId, 6, 0x2C, 0x01, 0x0B, 0x00, 0x96, 0x00, 0x00, 0x01, 0x64, 0x7E, 0x01, 0x01, 0x28, 0x00, 10, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                case (byte)BaudrateValue.Kbps500:
                    return new byte[] { 0x11, 0x00, (byte)this.DeviceId, 4, 0xC8, 0x00, 0x0B, 0x00, 0x64, 0x00, 0x00, 0x01, 0x64, 0x7E, 0x01, 0x01, 0x28, 0x00, 30, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                case (byte)BaudrateValue.Kbps187:
                    return new byte[] { 0x11, 0x00, (byte)this.DeviceId, 3, 0x96, 0x00, 0x0B, 0x00, 0x64, 0x00, 0x00, 0x01, 0x64, 0x7E, 0x01, 0x01, 0x28, 0x00, 77, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                case (byte)BaudrateValue.Kbps93:
                    return new byte[] { 0x11, 0x00, (byte)this.DeviceId, 2, 0x96, 0x00, 0x0B, 0x00, 0x64, 0x00, 0x00, 0x01, 0x64, 0x7E, 0x01, 0x01, 0x28, 0x00, 154, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                case (byte)BaudrateValue.Kbps45:
                    return new byte[] { 0x11, 0x00, (byte)this.DeviceId, 1, 0x96, 0x00, 0x0B, 0x00, 0x64, 0x00, 0x00, 0x01, 0x64, 0x7E, 0x01, 0x01, 0x28, 0x00, 239, 0x02, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                case (byte)BaudrateValue.Kbps9:
                    return new byte[] { 0x11, 0x00, (byte)this.DeviceId, 0, 0x96, 0x00, 0x0B, 0x00, 0x64, 0x00, 0x00, 0x01, 0x64, 0x7E, 0x01, 0x01, 0x28, 0x00, 0xDD, 0x05, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                default:
                    throw new ArgumentException("Baudrate");
            }
        }

        internal override ushort GetDeviceId(IDtm device)
        {
            var settings = this.GetDeviceSettings(device);
            // A device not found in DeviceSettings gets id 0, which GetFreeDeviceId never hands
            // out.
            return settings != null ? settings.DeviceId : (ushort)0;
        }

        internal override string GetDeviceName(IDtm device)
        {
            // The master identifies each child by its system tag, so that tag doubles as its name;
            // the result is null for an unknown device.
            return this.GetSystemTag(device);
        }

        internal ProfibusDeviceSetting GetDeviceSettings(IDtm device)
        {
            var tag = this.GetSystemTag(device);

            // Null means the device is not one of this gateway's children. A non-null tag was
            // taken from DeviceSettings.Keys, so the lookup below finds it.
            if (tag == null)
            {
                return null;
            }

            return this.DeviceSettings[tag];
        }

        internal string GetSystemTag(IDtm device)
        {
            // The container is cast to IFdtTopology to resolve each stored tag to its DTM
            // instance.
            var topology = (IFdtTopology)this.Container;

            string retTag = null;
            // Linear scan over all children. The first tag whose DTM is the same reference as
            // device wins; otherwise null is returned.
            foreach (string tag in this.DeviceSettings.Keys)
            {
                if (topology.GetDtmForSystemTag(tag) == device)
                {
                    retTag = tag;
                    break;
                }
            }

            return retTag;
        }

        internal override bool IsMasterGateway()
        {
            return true;
        }

        public override void RemoveChild(string systemTag)
        {
            this.WaitForParameterAccess();
            // Unknown tags are ignored. For a known tag the base class is told before the entry is
            // dropped, while parameter access is held.
            if (deviceSettings.ContainsKey(systemTag))
            {
                base.RemoveChild(systemTag);
                this.deviceSettings.Remove(systemTag);
            }

            this.ReleaseParameterAccess(true);
        }

        /// <summary>
        /// If this method returns false, than the device won't appear in the topology overview of the gateway.
        /// </summary>
        protected override bool AllowDevice(uint manufactuerId, uint productCode, uint revisionNumber)
        {
            // Accepts only EL6731 devices whose revision is not a slave revision. The slave
            // gateway applies the opposite test, so each EL6731 revision appears under exactly one
            // of the two.
            return GenericEtherCatDeviceDtm.IsEL6731(manufactuerId, productCode) && !IsEL6731Slave(revisionNumber);
        }

        private ushort GetFreeDeviceId()
        {
            var ids = new List<uint>();
            foreach (var setting in this.DeviceSettings.Values)
            {
                ids.Add(setting.DeviceId);
            }

            // Takes the lowest id from 2 upward that no setting uses; the ushort i widens to uint
            // for each compare. Example: ids {2, 3, 5} give 4.
            for (ushort i = 2; true; i++)
            {
                if (!ids.Contains(i))
                {
                    return i;
                }
            }
        }

        void IUpdateUserDefinedBus.Update()
        {
            // Explicit interface implementation, reachable only through IUpdateUserDefinedBus.
            this.UpdateUserDefinedBus();
        }

        public void SetDeviceSettings(object settings)
        {
            // The as-cast stores null for any other type. The assignment still goes through the
            // DeviceSettings setter and its parameter access.
            this.DeviceSettings = settings as Dictionary<string, ProfibusDeviceSetting>;
        }
    }
}
