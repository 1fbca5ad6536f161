/*
 * Slave-side gateway DTM that stands for a single DeviceNet device. It allows at most one child on
 * its first channel and reports its own MacId for any child. It also exposes a persisted name that
 * falls back to "DeviceNet Slave". Only EL6752 devices in the slave revision are accepted.
 */
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Common;
using System;
using System.Runtime.InteropServices;
using Jigfdt.Fdt100;
using BelneVel.Dtms.EtherCat;
using BelneVel.Dtms.EtherCat.UserInterface;
using BelneVel.Dtms.Devicenet.UserInterface;

namespace BelneVel.Dtms.Devicenet
{
    /// <summary>
    /// The EtherCatSlaveGatewayDtm DTM adds support for the EtherCat Fieldbus protocol
    /// to a fdt slave device.
    /// </summary>
    [ComVisible(true)]
    [Guid("9A3939F6-2A6D-4bcb-849A-CDA7FAF80AE8")]
    [FunctionReference(typeof(EtherCatDevicenetSlaveGatewaySettings))]
    [FunctionReference(typeof(DeviceDiagnostics))]
    [DeviceDescriptionFilenamePattern(@"^Beckhoff\sEL6xxx\.xml$", "EtherCAT Slave Information", "*.xml")]
    [DeviceDescriptionFilenamePattern(@"^Beckhoff\sEL67xx\.xml$", "EtherCAT Slave Information 1", "*.xml")]
    [DeviceDescriptionPath("ESI")]
    [CommunicationChannel(typeof(DevicenetCommunicationChannel), "DeviceNet IO")]
    [SchemaPath(BusProtocols.EtherCat, @"XmlSchemas\Devicenet")]
    [BusProtocol(BusProtocols.EtherCat, PhysicalLayers.Devicenet)]
    public class EtherCatDevicenetSlaveGatewayDtm : EtherCatDevicenetGatewayDtmBase
    {
        /// <summary>
        /// An empty value means no name was set, and the getter then returns the default text.
        /// </summary>
        private string deviceName = string.Empty;

        [DtmVariable]
        public string DeviceName
        {
            get
            {
                if (!String.IsNullOrEmpty(deviceName))
                    return deviceName;
                return "DeviceNet Slave";
            }
            // Trims before comparing and stores under the parameter lock only on a change.
            // Example: "  Node " is stored as "Node", and setting "" makes the getter return
            // "DeviceNet Slave" again.
            set
            {
                if (value != null)
                    value = value.Trim();
                if (deviceName != value)
                {
                    this.WaitForParameterAccess();
                    deviceName = value;
                    this.ReleaseParameterAccess(true);
                }
            }
        }

        internal override bool CanAdd(IDtm dtm)
        {
            //If we haven't added the communication channel yet, do nothing.
            if (CommunicationChannels == null || CommunicationChannels.Count == 0)
                return false;
            //If there is no communication channel to the device DTM, do nothing.
            var childrenDtms = CommunicationChannels[0].Children;
            if (childrenDtms == null)
                return false;
            // A second child is refused with a warning message, so the channel never holds more
            // than one device.
            if(childrenDtms.Count != 0)
            {
                this.DtmMessageNotifier.NotifyWarning("ecat_AllowedSlavesNumber");
                return false;
            }    
            return true;
        }

        internal override bool CanRemove(IDtm dtm)
        {
            return true;
        }

        /// <summary>
        /// The device argument is ignored: every child reports the gateway's own MacId.
        /// </summary>
        internal override UInt16 GetMacId(IDtm device)
        {
            return MacId;
        }

        internal override string GetDeviceName(IDtm device)
        {
            return DeviceName;
        }

        internal override bool IsMasterGateway()
        {
            return false;
        }

        protected override bool AllowDevice(UInt32 manufactuerId, UInt32 productCode, UInt32 revisionNumber)
        {
            return GenericEtherCatDeviceDtm.IsEL6752(manufactuerId, productCode) && IsEL6752Slave(revisionNumber);
        }
    }
}
