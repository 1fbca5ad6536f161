/*
 * Models one device row in the device name editor: a device either found on the network, built
 * from ProfinetOnlineDeviceInformation, or configured in the project, built from a DTM and marked
 * missing until online data arrives. Name, IP, subnet and gateway each keep an actual value, an
 * editable copy and a validity flag. The first actual value seeds the copy, and Modified compares
 * the two. Every setter that changes state raises Refresh for the owner to redraw. State ranks the
 * flags into one status string, which Image maps to an icon, and Update merges later scan results
 * or marks the device missing.
 */
using Jigfdt.Fdt100;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Interfaces;
using System;
using System.Drawing;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using DataGridViewRow = System.Windows.Forms.DataGridViewRow;
using FDTProfinetIOParameterSchema = BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;

// ReSharper disable AssignNullToNotNullAttribute

namespace BelneVel.Dtms.Profinet.UserInterface
{
    internal class OnlineDevice
    {
        /// <summary>
        /// Edit copies start null and are seeded from the first actual value; after that only the
        /// user changes them, which is what lets Modified detect edits.
        /// </summary>
        private string editGateway;
        private string editIp;
        private ITopologyNameOfStation editName;
        private string editSubnet;
        private IPAddress gateway;
        private bool gatewayValid;
        private IPAddress ip;
        private bool ipValid;
        private bool isSignaling;
        private bool missing;
        private ITopologyNameOfStation name;
        private bool nameValid;
        private PhysicalAddress physicalAddress;
        private IPAddress subnet;
        private bool subnetValid;
        private string type;

        /// <summary>
        /// PhysicalAddress is set before Update fills the rest; Configured stays false, so a valid,
        /// unedited device reports VirtualDeviceOnline.
        /// </summary>
        public OnlineDevice(ProfinetOnlineDeviceInformation info)
        {
            PhysicalAddress = info.PhysicalAddress;
            Update(info);
        }

        /// <summary>
        /// Device[0] is read directly, so the DTM's device list must hold at least one device.
        /// </summary>
        public OnlineDevice(IProfinetDeviceDtm dtm)
        {
            var parameters = dtm.DeviceList;
            Configured = true;
            DeviceType = parameters.Device[0].Identification.fdt_deviceTypeId;
            Manufacturer = parameters.Device[0].Identification.fdt_manufacturerId;
            IPAddress ip1;
            // TryParse leaves ip1 null on failure; assigning null to a still-null property returns
            // early through Equals, so an unparsable address leaves the value null and the edit
            // copy unseeded.
            IPAddress.TryParse(dtm.IpAddress, out ip1);
            Ip = ip1;
            IPAddress.TryParse(parameters.Network.ipDefaultGateway, out ip1);
            Gateway = ip1;
            IPAddress.TryParse(parameters.Network.ipSubnetMask, out ip1);
            Subnet = ip1;
            Name = dtm.NameOfStation;
            Type = null;
            // PhysicalAddress.None acts as a wildcard in IsPhysicalAddressEquals, so this
            // configured device can match online information by name, manufacturer and device type
            // alone.
            PhysicalAddress = PhysicalAddress.None;
            Dtm = dtm;
            // Stays missing until Update receives information, so State reports
            // ConfiguredDeviceOffline.
            Missing = true;
        }

        public bool CanAdd { get; set; }

        public bool Configured { get; private set; }

        public uint DeviceType { get; private set; }

        public IDtm Dtm { get; private set; }

        public string EditGateway
        {
            get { return editGateway; }
            set
            {
                // Returning on an unchanged value means Refresh is raised only by real changes;
                // the other setters follow the same pattern.
                if (editGateway == value)
                {
                    return;
                }

                editGateway = value;
                Refresh = true;
            }
        }

        public string EditIp
        {
            get { return editIp; }
            set
            {
                if (editIp == value)
                {
                    return;
                }

                editIp = value;
                Refresh = true;
            }
        }

        public ITopologyNameOfStation EditName
        {
            get { return editName; }
            set
            {
                // While editName is null every assignment goes through, including null.
                if (editName != null && editName.Equals(value))
                {
                    return;
                }

                editName = value;
                Refresh = true;
            }
        }

        public string EditSubnet
        {
            get { return editSubnet; }
            set
            {
                if (editSubnet == value)
                {
                    return;
                }

                editSubnet = value;
                Refresh = true;
            }
        }

        public IPAddress Gateway
        {
            get { return gateway; }
            private set
            {
                if (Equals(gateway, value))
                {
                    return;
                }

                if (EditGateway == null)
                {
                    EditGateway = value.ToString();
                    GatewayValid = true;
                }

                gateway = value;
                Refresh = true;
            }
        }

        public bool GatewayValid
        {
            get { return gatewayValid; }
            set
            {
                if (gatewayValid == value)
                {
                    return;
                }

                gatewayValid = value;
                Refresh = true;
            }
        }

        /// <summary>
        /// States not listed here, such as the empty string, fall back to ImageEmpty.
        /// </summary>
        public Image Image
        {
            get
            {
                switch (State)
                {
                    case "ProfinetStateSignal":
                        return DeviceNameEditor.ImageSignal;
                    case "ProfinetStateConfiguredDeviceOffline":
                        return DeviceNameEditor.ImageMissing;
                    case "ProfinetStateInvalid":
                        return DeviceNameEditor.ImageInvalid;
                    case "ProfinetStateModified":
                        return DeviceNameEditor.ImageEdited;
                    case "ProfinetStateVirtualDeviceOnline":
                        return DeviceNameEditor.ImageAdded;
                    case "ProfinetStateConfiguredDeviceOnline":
                        return DeviceNameEditor.ImageExists;
                }

                return DeviceNameEditor.ImageEmpty;
            }
        }

        public IPAddress Ip
        {
            get { return ip; }
            private set
            {
                if (Equals(ip, value))
                {
                    return;
                }

                if (EditIp == null)
                {
                    EditIp = value.ToString();
                    IpValid = true;
                }

                ip = value;
                Refresh = true;
            }
        }

        public bool IpValid
        {
            get { return ipValid; }
            set
            {
                if (ipValid == value)
                {
                    return;
                }

                ipValid = value;
                Refresh = true;
            }
        }

        public bool IsSignaling
        {
            get { return isSignaling; }
            set
            {
                if (value == isSignaling)
                {
                    return;
                }

                isSignaling = value;
                Refresh = true;
            }
        }

        public uint Manufacturer { get; private set; }

        /// <summary>
        /// Names compare with Equals and are skipped while name is null; addresses compare as text,
        /// so an edit copy counts as unchanged only when it equals the address's ToString form.
        /// </summary>
        public bool Modified
        {
            get
            {
                if (name != null && !name.Equals(editName))
                {
                    return true;
                }

                if (ip.ToString() != editIp)
                {
                    return true;
                }

                if (gateway.ToString() != editGateway)
                {
                    return true;
                }

                return subnet.ToString() != editSubnet;
            }
        }

        public ITopologyNameOfStation Name
        {
            get { return name; }
            // This setter has no equality check, so every assignment raises Refresh, even with the
            // same name.
            set
            {
                name = value;
                if (EditName == null)
                {
                    EditName = value;
                    NameValid = true;
                }

                Refresh = true;
            }
        }

        public bool NameValid
        {
            get { return nameValid; }
            set
            {
                if (nameValid == value)
                {
                    return;
                }

                nameValid = value;
                Refresh = true;
            }
        }

        /// <summary>
        /// Raises Refresh on every assignment, even when the address is unchanged.
        /// </summary>
        public PhysicalAddress PhysicalAddress
        {
            get { return physicalAddress; }
            private set
            {
                physicalAddress = value;
                Refresh = true;
            }
        }

        public bool Refresh { get; set; }

        public DataGridViewRow Row { get; set; }

        public bool Signal { get; set; }

        /// <summary>
        /// The order sets the priority: signaling outranks missing, missing outranks invalid, and
        /// invalid outranks modified, so a missing device with bad edits still shows as offline.
        /// The last two checks cover both values of Configured, so the empty string is never
        /// returned.
        /// </summary>
        public string State
        {
            get
            {
                if (IsSignaling)
                {
                    return "ProfinetStateSignal";
                }

                if (Missing)
                {
                    return "ProfinetStateConfiguredDeviceOffline";
                }

                if (!Valid)
                {
                    return "ProfinetStateInvalid";
                }

                if (Modified)
                {
                    return "ProfinetStateModified";
                }

                if (!Configured)
                {
                    return "ProfinetStateVirtualDeviceOnline";
                }

                if (Configured)
                {
                    return "ProfinetStateConfiguredDeviceOnline";
                }

                return string.Empty;
            }
        }

        public IPAddress Subnet
        {
            get { return subnet; }
            private set
            {
                if (Equals(subnet, value))
                {
                    return;
                }

                // Seeding depends on the current subnet still being null, so the first non-null
                // subnet overwrites whatever EditSubnet held and marks it valid.
                if (Subnet == null)
                {
                    EditSubnet = value.ToString();
                    SubnetValid = true;
                }

                subnet = value;
                Refresh = true;
            }
        }

        public bool SubnetValid
        {
            get { return subnetValid; }
            set
            {
                if (subnetValid == value)
                {
                    return;
                }

                subnetValid = value;
                Refresh = true;
            }
        }

        public string Type
        {
            get { return type; }
            private set
            {
                type = value;
                Refresh = true;
            }
        }

        /// <summary>
        /// A device is valid only when all four edit fields have been marked valid.
        /// </summary>
        public bool Valid
        {
            get { return nameValid && ipValid && subnetValid && gatewayValid; }
        }

        /// <summary>
        /// Set only by the DTM constructor and by Update, which sets it when no information is
        /// passed.
        /// </summary>
        private bool Missing
        {
            get { return missing; }
            set
            {
                if (missing == value)
                {
                    return;
                }

                missing = value;
                Refresh = true;
            }
        }

        /// <summary>
        /// Accepts either scan information or another OnlineDevice and matches on name,
        /// manufacturer, device type and a physical address that treats None as matching anything.
        /// </summary>
        public override bool Equals(object obj)
        {
            var information = obj as ProfinetOnlineDeviceInformation;
            if (information != null)
            {
                return Name.Equals(information.NameOfStation) && Manufacturer == information.ManufacturerId &&
                       DeviceType == information.DeviceId && IsPhysicalAddressEquals(information.PhysicalAddress);
            }

            var device = obj as OnlineDevice;
            return device != null && (Name.Equals(device.Name) && Manufacturer == device.Manufacturer &&
                                      DeviceType == device.DeviceType && IsPhysicalAddressEquals(device.PhysicalAddress));
        }

        /// <summary>
        /// If either address is None the devices match, so a configured device with no MAC pairs
        /// with a scanned one that has a real MAC.
        /// </summary>
        private bool IsPhysicalAddressEquals(PhysicalAddress otherPhysicalAddress)
        {
            return PhysicalAddress.Equals(PhysicalAddress.None) ||
                   otherPhysicalAddress.Equals(PhysicalAddress.None) ||
                   PhysicalAddress.Equals(otherPhysicalAddress);
        }

        /// <summary>
        /// A null argument marks the device missing, clears its MAC and reverts the name edit.
        /// Otherwise actual values are overwritten while edit copies keep their text unless they
        /// are still null, so pending edits survive and show as Modified.
        /// </summary>
        public void Update(ProfinetOnlineDeviceInformation info)
        {
            Missing = info == null;
            if (info == null)
            {
                PhysicalAddress = PhysicalAddress.None;
                EditName = Name;
                return;
            }

            Ip = info.IPAddress;
            Subnet = info.SubnetMask;
            Gateway = info.Gateway;
            Name = info.NameOfStation;
            Type = info.TypeOfStation;
            PhysicalAddress = info.PhysicalAddress;
            DeviceType = info.DeviceId;
            Manufacturer = info.ManufacturerId;
        }
    }
}
