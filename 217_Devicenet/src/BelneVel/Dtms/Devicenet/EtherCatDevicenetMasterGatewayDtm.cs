/*
 * Master-side gateway DTM that keeps a persisted map from child system tag to DeviceNet settings.
 * Entries are added when a child is added through the channel and removed when it is removed.
 * Every write to the map goes between WaitForParameterAccess and ReleaseParameterAccess(true). A
 * child DTM is matched to its system tag by scanning the map's keys and comparing the DTM that the
 * topology returns for each tag. MAC ids for the channel's ports come from these settings. Only
 * EL6752 devices whose revision is not the slave variant are accepted.
 */
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Interfaces.Devicenet;
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using Jigfdt.Fdt100;
using BelneVel.Dtms.EtherCat;
using BelneVel.Dtms.EtherCat.UserInterface;
using BelneVel.Dtms.Devicenet.UserInterface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using BelneVel.Dtms.Common.Devicenet;

namespace BelneVel.Dtms.Devicenet
{
    /// <summary>
    /// The EtherCatMasterGatewayDtm DTM adds support for the EtherCat Fieldbus protocol
    /// to an fdtMaster device.
    /// </summary>
    [ComVisible(true)]
    [Guid("82F4B5CD-2A22-4b28-94AD-799AC67718F8")]
    [FunctionReference(typeof(EtherCatDevicenetMasterGatewaySettings))]
    [FunctionReference(typeof(DeviceDiagnostics))]
    [DeviceDescriptionFilenamePattern(@"^Beckhoff\sEL6xxx\.xml$", "EtherCAT Slave Information", "*.xml")]
    [DeviceDescriptionFilenamePattern(@"^Beckhoff\sEL67xx\.xml$", "EtherCAT Slave Information 1", "*.xml")]
    [DeviceDescriptionPath("ESI")]
    [CommunicationChannel(typeof(DevicenetCommunicationChannel), "DeviceNet IO")]
    [SchemaPath(BusProtocols.EtherCat, @"XmlSchemas\Devicenet")]
    [BusProtocol(BusProtocols.EtherCat, PhysicalLayers.Devicenet)]
    public class EtherCatDevicenetMasterGatewayDtm : EtherCatDevicenetGatewayDtmBase, IEtherCatDevicenetMasterGatewayDtm, IUpdateUserDefinedBus
    {
        /// <summary>
        /// Starts true and gates both CanAdd and CanRemove, whichever DTM is asked about.
        /// </summary>
        private bool canAddAndRemove = true;

        void IUpdateUserDefinedBus.Update()
        {
            this.UpdateUserDefinedBus();
        }

        /// <summary>
        /// The setter replaces the whole dictionary under the parameter lock. SetDeviceSettings
        /// passes null here when its argument is not this dictionary type.
        /// </summary>
        [DtmPersistency]
        public Dictionary<string, DevicenetDeviceSetting> DeviceSettings
        {
            get { return deviceSettings; }
            set
            {
                this.WaitForParameterAccess();
                deviceSettings = value;
                this.ReleaseParameterAccess(true);
            }
        }

        private Dictionary<string, DevicenetDeviceSetting> deviceSettings = new Dictionary<string, DevicenetDeviceSetting>();

        internal bool CanAddAndRemove
        {
            get { return canAddAndRemove; }
            set { canAddAndRemove = value; }
        }

        internal override void AddChild(string systemTag)
        {
            this.WaitForParameterAccess();
            // The new child gets the lowest MAC id not already used. The settings entry exists
            // before base.AddChild runs.
            deviceSettings.Add(systemTag, new DevicenetDeviceSetting { MacId = GetFreeMacId() });
            this.ReleaseParameterAccess(true);

            base.AddChild(systemTag);
        }

        internal override bool CanAdd(IDtm dtm)
        {
            return this.CanAddAndRemove;
        }

        internal override bool CanRemove(IDtm dtm)
        {
            return CanAddAndRemove;
        }

        /// <summary>
        /// Looks the child up through GetSystemTag. A child with no matching key yields a null tag,
        /// and indexing with null throws ArgumentNullException.
        /// </summary>
        internal DevicenetDeviceSetting GetDeviceSettings(IDtm device)
        {
            return DeviceSettings[GetSystemTag(device)];
        }

        internal override UInt16 GetMacId(IDtm device)
        {
            return GetDeviceSettings(device).MacId;
        }

        internal override string GetDeviceName(IDtm device)
        {
            return GetSystemTag(device);
        }

        /// <summary>
        /// Linear scan with reference comparison, first match wins, and null when no tag resolves
        /// to this device.
        /// </summary>
        internal string GetSystemTag(IDtm device)
        {
            var container = (IFdtTopology)Container;

            //Since the design of the FDT spec, there is no ability to request the systemTag of a DTM. 
            //Therefore it must be done manually
            string result = null;
            foreach (string systemTag in DeviceSettings.Keys)
            {
                if (ReferenceEquals(container.GetDtmForSystemTag(systemTag), device))
                {
                    result = systemTag;
                    break;
                }
            }
            return result;
        }

        internal override bool IsMasterGateway()
        {
            return true;
        }

        internal override void RemoveChild(string systemTag)
        {
            this.WaitForParameterAccess();
            // The ContainsKey guard makes removing an unknown tag a no-op before the base removal.
            if (deviceSettings.ContainsKey(systemTag))
                deviceSettings.Remove(systemTag);
            this.ReleaseParameterAccess(true);

            base.RemoveChild(systemTag);
        }

        /// <summary>
        /// Accepts only an EL6752 whose revision is not the slave variant, which is the opposite
        /// test from the slave gateway.
        /// </summary>
        protected override bool AllowDevice(UInt32 manufactuerId, UInt32 productCode, UInt32 revisionNumber)
        {
            return GenericEtherCatDeviceDtm.IsEL6752(manufactuerId, productCode) && !IsEL6752Slave(revisionNumber);
        }

        /// <summary>
        /// Finds the first free MacId, starting at 1
        /// </summary>
        /// <returns>A free MacId</returns>
        private UInt16 GetFreeMacId()
        {
            // Example: used ids {1, 2, 4} give 3, and an empty map gives 1. The search has no
            // upper bound.
            List<uint> usedMacIds = new List<uint>();

            foreach (DevicenetDeviceSetting deviceSetting in DeviceSettings.Values)
            {
                usedMacIds.Add(deviceSetting.MacId);
            }

            UInt16 freeMacId = 1;
            while (true)
            {
                if (!usedMacIds.Contains(freeMacId))
                    return freeMacId;

                freeMacId++;
            }
        }

        public void SetDeviceSettings(object settings)
        {
            DeviceSettings = settings as Dictionary<string, DevicenetDeviceSetting>;
        }
    }
}
