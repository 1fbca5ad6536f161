/*
 * Configures an EtherCAT-connected PROFIBUS slave gateway that takes at most one child, which must
 * be a PROFIBUS slave device. It keeps no per-child settings: the device id and name come from its
 * own DeviceId and DeviceName. Child membership is checked by asking the container topology for
 * the child's parent tag. GetDeviceData builds the same kind of generated block as the master
 * gateway from the child's busMasterConfigurationPart, but with a different fixed header.
 * GetF800Bytes is not supported.
 */
namespace BelneVel.Dtms.Profibus
{
    using BelneVel.Dtms.Base;
    using BelneVel.Dtms.Base.Attributes;
    using BelneVel.Dtms.Common;
    using BelneVel.Dtms.EtherCat;
    using BelneVel.Dtms.EtherCat.UserInterface;
    using BelneVel.Dtms.Profibus.UserInterface;
    using BelneVel.Dtms.Common.Xml;
    using Jigfdt.Fdt100;
    using System;
    using System.Linq;
    using System.Runtime.InteropServices;
    using Common.Xml.DTMParameterSchema;
    using FDTDataTypesSchema = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
    using System.IO;

    /// <summary>
    /// Handles a PROFIBUS-DP slave gateway.
    /// </summary>
    [ComVisible(true)]
    [Guid("BE8B4A88-847F-48f7-B724-B86DBDB9712A")]
    [CommunicationChannel(typeof(ProfibusCommunicationChannel), "Profibus IO")]
    [DeviceDescriptionFilenamePattern("^Beckhoff\\sEL6xxx\\.xml$", "EtherCAT Slave Information", "*.xml")]
    [DeviceDescriptionFilenamePattern("^Beckhoff\\sEL67xx\\.xml$", "EtherCAT Slave Information 1", "*.xml")]
    [DeviceDescriptionPath("ESI")]
    [BusProtocol(BusProtocols.Profibus, PhysicalLayers.EtherCat)]
    [FunctionReference(typeof(EtherCatProfibusSlaveGatewaySettings))]
    [FunctionReference(typeof(DeviceDiagnostics))]
    public class EtherCatProfibusSlaveGatewayDtm : EtherCatProfibusGatewayDtmBase
    {
        /// <summary>
        /// Empty means unset, and DeviceName then reports a fixed default.
        /// </summary>
        string deviceName = string.Empty;
        /// <summary>
        /// Defaults to 2, the same value as the first child id the master gateway hands out.
        /// </summary>
        ushort deviceId = 2;

        /// <summary>
        /// Gets or sets the device name
        /// </summary>
        [DtmVariable]
        public string DeviceName
        {
            get
            {
                // Null or empty falls back to "Profibus Slave". This includes a name that trimmed
                // down to nothing.
                if (!String.IsNullOrEmpty(this.deviceName))
                {
                    return this.deviceName;
                }
                else
                {
                    return "Profibus Slave";
                }
            }

            set
            {
                if (value != null)
                {
                    // Because of the trim, "  A " and "A" count as the same value, and no
                    // parameter-access calls happen.
                    value = value.Trim();
                }

                if (this.deviceName != value)
                {
                    this.WaitForParameterAccess();
                    this.deviceName = value;
                    this.ReleaseParameterAccess(true);
                }
            }
        }
        
        public override bool ContainsChild(string systemTag)
        {
            // Indexes channel 0 directly, so this needs at least one communication channel.
            if (this.CommunicationChannels[0].Children == null)
            {
                return false;
            }

            // The child belongs here when the topology reports this gateway's SystemTag as its
            // parent.
            return FdtHelper.GetSystemTagOfParentForDtm(this.Container, systemTag) == this.SystemTag;
        }

        [DtmPersistency]
        public ushort DeviceId
        {
            get
            {
                return deviceId;
            }
            set
            {
                // Assigned directly, without the parameter-access calls used by the DeviceName
                // setter.
                this.deviceId = value;
            }
        }

        internal override FDTDataTypesSchema.signalType InputDirection
        {
            get
            {
                // The opposite of the master gateway, which reports input.
                return FDTDataTypesSchema.signalType.output;
            }
        }

        internal override bool CanAdd(IDtm dtm)
        {
            if (CommunicationChannels == null || CommunicationChannels.Count == 0)
            {
                return false;
            }

            var nums = CommunicationChannels[0].Children;
            if (nums == null)
            {
                return false;
            }

            // Only one child is allowed; a second add raises the ecat_AllowedSlavesNumber warning
            // before refusing.
            if (nums.Count != 0)
            {
                this.DtmMessageNotifier.NotifyWarning("ecat_AllowedSlavesNumber");
                return false;
            }

            // Even with the channel empty, the candidate must still pass IsProfibusSlaveDevice.
            return IsProfibusSlaveDevice(dtm);
        }

        internal override bool CanRemove(IDtm dtm)
        {
            return true;
        }

        internal override byte[] GetDeviceData(IDtm device)
        {
            var parameters = this.GetParameters(device);

            // All parameters are read from the real ESC EEProm
            // All parameters are encoded as LittleEndian
            var deviceId = this.GetDeviceId(device);
            var part = parameters.DtmDevice.BusInformation[0].MasterSlaveBus.busMasterConfigurationPart;
            // Same offsets as the master: the EtherCAT length is at 16 and the PROFIBUS length
            // sits right after that section.
            var ecatSize = (int)part.ReadUint(16);

            // Profibus specific settings
            var pbSize = (int)part.ReadUint(16 + ecatSize);

            // Profibus generated part
            using (var ret = new MemoryStream())
            {
                // Domain size
                // (UInt16 0x2D, UInt16 Device ID, UInt32 0x00, UInt16 0x00, UInt16 0x00, UInt16 0x01A8, 0x00),
                ret.WriteBytes(0x2D, 0);
                // The id comes from this gateway's DeviceId, not from the child, and is written
                // low byte first.
                ret.WriteBytes((byte)deviceId, (byte)(deviceId >> 8));
                ret.WriteBytes(0, 0, 0, 0);
                ret.WriteBytes(0, 0);
                ret.WriteBytes(0, 0);
                ret.WriteBytes(0, 0, 0xA8, 0x01, 0x00, 0x00);

                // (UInt16 ModuleConfiguration, UInt16 CardConfiguration, UInt16 InputDomainSize, UInt16 OutputDomainSize, UInt16 AlarmGroup, byte Reserved),
                ret.WriteBytes(0xF4);
                // The byte written just before this differs from the master's. The bytes from here
                // through the two sizes match the master's fields.
                ret.WriteBytes(0xF0);
                ret.WriteBytes(0x00);
                ret.WriteBytes(0x00);
                ret.WriteBytes(0x00);
                ret.WriteBytes(0x00);
                ret.WriteBytes((byte)(ecatSize - 2));
                ret.WriteBytes((byte)(pbSize - 2));

                // (UInt16 ExtensionAddressOffset, UInt16 ExtensionSize)
                ret.WriteBytes(0, 0);

                // (UInt16 HardwareType, UInt16 SoftwareType, UInt16 MajorHWRelease, byte MinorHWRelease, byte MajorSWRelease, byte MinorSWRelease, UInt16 AddressingMode, uint VendorID, UInt16 DeviceType, UInt32 DeviceSerialNumber, UInt16 SMMDeviceType);
                // Communication Board Function/Device Name softwareType 0x0014
                ret.WriteBytes(0x00, 0x00, 0x88, 0x01, 0x14, 0x0B, 0x09, 0x5F, 0x00);

                // (UInt16 BlockLength, byte DeviceClass, byte RevisionNumber)
                ret.WriteBytes(0x80, 0x00, 0x08);

                // (UInt32 IOAddressOffset, UInt32 ControlOffset, UInt32 InputAddresses, UInt32 OutputAddresses)
                ret.WriteBytes(part.ReadBytes(28, ecatSize - 12));

                // The header here ends at output offset 40 (18 + 8 + 2 + 9 + 3). The copy above
                // takes ecatSize - 12 bytes from offset 28 of the part; for example, ecatSize 40
                // copies 28 bytes.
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
            // The slave gateway has no rate-specific block, so every call throws
            // NotSupportedException.
            throw new NotSupportedException();
        }

        internal override ushort GetDeviceId(IDtm device)
        {
            // Every child gets the gateway's own id, whatever device is passed.
            return this.DeviceId;
        }

        internal override string GetDeviceName(IDtm device)
        {
            return this.DeviceName;
        }

        internal override bool IsMasterGateway()
        {
            return false;
        }

        /// <summary>
        /// If this method returns false, than the device won't appear in the topology overview of the gateway.
        /// </summary>
        protected override bool AllowDevice(uint manufactuerId, uint productCode, uint revisionNumber)
        {
            // Accepts only EL6731 devices with a slave revision, the mirror image of the master
            // gateway's test.
            return GenericEtherCatDeviceDtm.IsEL6731(manufactuerId, productCode) && IsEL6731Slave(revisionNumber);
        }
    }
}
