/*
 * Collects the values shown for one selected PROFINET device into read-only string properties,
 * whose attributes supply localized categories, display names and descriptions. The values come
 * either from an online PNIO response or from an offline-configured device DTM. The online
 * constructor passes the response's I&M data into a chain of private constructors, one per I&M
 * level, each casting the same object to the next level's interface. Because a constructor
 * initializer runs before its body, the empty level 5 body runs first and level 0 last; only then
 * does the public constructor fill the network fields. The offline constructor fills only the name
 * and address fields, so every I&M property, the master name and the device type stay null. Both
 * paths format the MAC address through GetDisplayMacAddress.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.Dtms.Profinet.Network.DceRpc.PnioResponse;
using BelneVel.Dtms.Profinet.Resources;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.TopologyVisualEditor.View.Infrastructure
{
    /// <summary>
    /// Represents a register values container for a given profinet device.
    /// </summary>
    [Category(category: "On-line I&M Daten und Offline Network Einstellungen")]
    public class SelectedDeviceData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SelectedDeviceData"/> class.
        /// </summary>
        /// <param name="pnioResponseData"> The Pnio response, gathered on-line from the selected device. </param>
        public SelectedDeviceData(IPnioResponseData pnioResponseData)
            : this(identificationMaintenance0Data: pnioResponseData.IdentificationAndMaintenanceData)
        {
            // A null NameOfStation leaves DeviceName null through the null-conditional, and the
            // same holds for each address field below, so any missing part of the response shows
            // as an empty value instead of throwing.
            this.DeviceName = pnioResponseData.NameOfStation?.DisplayName;
            // The explicit cast binds before the ?. operator. A null name therefore gives null,
            // while a non-null name that does not implement IProfinetNameOfStation throws
            // InvalidCastException.
            this.ConvertedDeviceName = ((IProfinetNameOfStation)pnioResponseData.NameOfStation)?.Punycode;
            this.NameOfMaster = pnioResponseData.NameOfMaster;
            this.DeviceType = pnioResponseData.DeviceType;
            // Gateway, IP address and subnet mask are shown as the text their own ToString
            // produces; no further formatting is applied to them.
            this.Gateway = pnioResponseData.Gateway?.ToString();
            this.IpAddress = pnioResponseData.Ip?.ToString();
            // The MAC object's string form is shown only if it contains twelve consecutive hex
            // digits; otherwise MacAddress becomes null.
            this.MacAddress = SelectedDeviceData.GetDisplayMacAddress(macAddress: pnioResponseData.MacAddress?.ToString());
            this.SubnetMask = pnioResponseData.Subnet?.ToString();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectedDeviceData"/> class.
        /// </summary>
        /// <param name="profinetDtm">The profinet device dtm, configured offline.</param>
        public SelectedDeviceData(INamedDeviceDtm profinetDtm)
        {
            // The name handling matches the online constructor, including the cast to
            // IProfinetNameOfStation, which throws for a name of another type.
            this.DeviceName = profinetDtm.NameOfStation?.DisplayName;
            this.ConvertedDeviceName = ((IProfinetNameOfStation)profinetDtm.NameOfStation)?.Punycode;

            // UserDefinedBus is dereferenced without a null check, so it must be set. Only
            // pnio_DeviceList and Network are guarded, and a missing Network leaves all four
            // address properties null.
            var network = profinetDtm.UserDefinedBus.pnio_DeviceList?.Network;
            // The offline gateway, IP and subnet values are taken as the stored strings without
            // reformatting; only the MAC address is normalized.
            this.Gateway = network?.ipDefaultGateway;
            this.IpAddress = network?.ipAddress;
            // The stored MAC string passes through the same formatter as the online value, so both
            // sources show the same dash-separated form, or null.
            this.MacAddress = SelectedDeviceData.GetDisplayMacAddress(macAddress: network?.macAddress);
            this.SubnetMask = network?.ipSubnetMask;
        }

        /// <summary>
        /// Handles I&amp;M level 0 and is the entry point of the level chain. The data object must
        /// be non-null and must also implement the level 1 to 5 interfaces, because each link casts
        /// it explicitly. A null object passes through the casts unchanged, but the level 4 body
        /// then dereferences it and throws.
        /// </summary>
        private SelectedDeviceData(IIdentificationAndMaintenance0Data identificationMaintenance0Data)
            : this(identificationMaintenance1Data: (IIdentificationAndMaintenance1Data)identificationMaintenance0Data)
        {
            // When level 0 is unsupported, the level 0 properties and Supported stay null, whereas
            // levels 1 to 4 show a not-supported resource text instead.
            if (!identificationMaintenance0Data.IM0Supported)
            {
                // This return leaves only this constructor body. Levels 1 to 4 have already been
                // set by the chained constructors, and the calling public constructor still fills
                // the name and network fields afterwards.
                return;
            }

            this.SoftwareRevision = identificationMaintenance0Data.SoftwareRevision;
            // SoftwareRevisionType and VendorId are formatted with the invariant culture, so the
            // displayed text does not change with the user's regional settings.
            this.SoftwareRevisionType = identificationMaintenance0Data.SoftwareRevisionType.ToString(CultureInfo.InvariantCulture);
            this.HardwareRevision = identificationMaintenance0Data.HardwareRevision;
            this.OrderNumber = identificationMaintenance0Data.OrderNumber;
            this.SerialNumber = identificationMaintenance0Data.SerialNumber;
            this.VendorId = identificationMaintenance0Data.VendorId.ToString(CultureInfo.InvariantCulture);
            this.Version = identificationMaintenance0Data.Version;
            // ProfileId and ProfileSpecificType are not shown raw. The two provider helpers turn
            // each value into the name that is displayed.
            this.ProfileId = ProfileIdProvider.GetProfileName(identificationMaintenance0Data.ProfileId);
            this.ProfileSpecificType = ProfileSpecificTypeProvider.GetProfileSpecificName(identificationMaintenance0Data.ProfileSpecificType);

            // Supported is the literal text "I&M" followed by whatever string form IMSupported
            // interpolates to.
            this.Supported = $"I&M{identificationMaintenance0Data.IMSupported}";
        }

        /// <summary>
        /// Handles I&amp;M level 1. Its body runs after levels 2 to 4 have been filled and before
        /// level 0.
        /// </summary>
        private SelectedDeviceData(IIdentificationAndMaintenance1Data identificationMaintenance1Data)
            : this(identificationMaintenance2Data: (IIdentificationAndMaintenance2Data)identificationMaintenance1Data)
        {
            // The two level 1 fields share a single support flag, so Location and Function are
            // either both device values or both the same not-supported text.
            if (identificationMaintenance1Data.IM1Supported)
            {
                this.Location = identificationMaintenance1Data.Location;
                this.Function = identificationMaintenance1Data.Function;
            }
            else
            {
                // The placeholder is a localized resource string. Unlike level 0, which stays
                // null, an unsupported level 1 still shows a visible value.
                this.Location = ProfinetWrapperDtmResources.IdentificationAndMaintenance1_NotSupported;
                this.Function = ProfinetWrapperDtmResources.IdentificationAndMaintenance1_NotSupported;
            }
        }

        /// <summary>
        /// Handles I&amp;M level 2 in the same way: it first chains to level 3 through an explicit
        /// cast of the same object.
        /// </summary>
        private SelectedDeviceData(IIdentificationAndMaintenance2Data identificationMaintenance2Data)
            : this(identificationMaintenance3Data: (IIdentificationAndMaintenance3Data)identificationMaintenance2Data)
        {
            // The installation date is copied as the device delivers it, with no date parsing; an
            // unsupported level shows its resource text.
            this.InstallationDate = identificationMaintenance2Data.IM2Supported ? identificationMaintenance2Data.InstallationDate : ProfinetWrapperDtmResources.IdentificationAndMaintenance2_NotSupported;
        }

        /// <summary>
        /// Handles I&amp;M level 3 and chains to level 4 through an explicit cast of the same
        /// object.
        /// </summary>
        private SelectedDeviceData(IIdentificationAndMaintenance3Data identificationMaintenance3Data)
            : this(identificationMaintenance4Data: (IIdentificationAndMaintenance4Data)identificationMaintenance3Data)
        {
            // Description is copied unchanged when supported; otherwise it shows the level 3
            // not-supported text.
            this.Description = identificationMaintenance3Data.IM3Supported ? identificationMaintenance3Data.Description : ProfinetWrapperDtmResources.IdentificationAndMaintenance3_NotSupported;
        }

        /// <summary>
        /// Handles I&amp;M level 4 and chains to the level 5 terminator. Its body is the first in
        /// the chain that reads the data object.
        /// </summary>
        private SelectedDeviceData(IIdentificationAndMaintenance4Data identificationMaintenance4Data)
            : this(identificationMaintenance5Data: (IIdentificationAndMaintenance5Data)identificationMaintenance4Data)
        {
            // Signature is copied unchanged when supported; otherwise it shows the level 4
            // not-supported text.
            this.Signature = identificationMaintenance4Data.IM4Supported ? identificationMaintenance4Data.Signature : ProfinetWrapperDtmResources.IdentificationAndMaintenance4_NotSupported;
        }

        /// <summary>
        /// Ends the chain without reading anything. The level 4 constructor still casts the object
        /// to the level 5 interface to reach this overload, so that cast must succeed.
        /// </summary>
        private SelectedDeviceData(IIdentificationAndMaintenance5Data identificationMaintenance5Data)
        {
        }

        /// <summary>
        /// Gets the converted device name.
        /// </summary>
        [LocalizedCategory(category: "Topology_UI_NetworkSettings", resourceObjectType: typeof(ProfinetWrapperDtmResources), 4)]
        [LocalizedDisplayName(displayName: "Topology_UI_NetworkSettings_ConvertedDeviceName", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        public string ConvertedDeviceName { get; }

        /// <summary>
        /// Gets the device type.
        /// </summary>
        [LocalizedCategory(category: "Topology_UI_NetworkSettings", resourceObjectType: typeof(ProfinetWrapperDtmResources), 4)]
        [LocalizedDisplayName(displayName: "Topology_UI_NetworkSettings_DeviceType", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        public string DeviceType { get; }

        /// <summary>
        /// Gets the description (Level 3).
        /// </summary>
        [LocalizedCategory(category: "IM_Level", resourceObjectType: typeof(ProfinetWrapperDtmResources), 3)]
        [LocalizedDisplayName(displayName: "IM_Description", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        [LocalizedDescription(displayName: "IM_Description", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        public string Description { get; }

        /// <summary>
        /// Gets the device name.
        /// </summary>
        [LocalizedCategory(category: "Topology_UI_NetworkSettings", resourceObjectType: typeof(ProfinetWrapperDtmResources), 4)]
        [LocalizedDisplayName(displayName: "Topology_UI_NetworkSettings_DeviceName", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        public string DeviceName { get; }

        /// <summary>
        /// Gets the software revision (Level 0).
        /// </summary>
        [LocalizedCategory(category: "IM_Level", resourceObjectType: typeof(ProfinetWrapperDtmResources), 0)]
        [LocalizedDisplayName(displayName: "IM_SoftwareRevision", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        [LocalizedDescription(displayName: "IM_SoftwareRevision_Description", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        public string SoftwareRevision { get; }

        /// <summary>
        /// Gets the software revision type (Level 0).
        /// </summary>
        [LocalizedCategory(category: "IM_Level", resourceObjectType: typeof(ProfinetWrapperDtmResources), 0)]
        [LocalizedDisplayName(displayName: "IM_SoftwareRevisionType", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        [LocalizedDescription(displayName: "IM_SoftwareRevisionType_Description", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        public string SoftwareRevisionType { get; }

        /// <summary>
        /// Gets the function (Level 1).
        /// </summary>
        [LocalizedCategory(category: "IM_Level", resourceObjectType: typeof(ProfinetWrapperDtmResources), 1)]
        [LocalizedDisplayName(displayName: "IM_Function", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        [LocalizedDescription(displayName: "IM_Function_Description", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        public string Function { get; }

        /// <summary>
        /// Gets the gateway.
        /// </summary>
        [LocalizedCategory(category: "Topology_UI_NetworkSettings", resourceObjectType: typeof(ProfinetWrapperDtmResources), 4)]
        [LocalizedDisplayName(displayName: "CommDtm_Ui_Gateway", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        public string Gateway { get; }

        /// <summary>
        /// Gets the hardware revision (Level 0).
        /// </summary>
        [LocalizedCategory(category: "IM_Level", resourceObjectType: typeof(ProfinetWrapperDtmResources), 0)]
        [LocalizedDisplayName(displayName: "IM_HardwareRevision", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        [LocalizedDescription(displayName: "IM_HardwareRevision_Description", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        public string HardwareRevision { get; }

        /// <summary>
        /// Gets the installation date (Level 2).
        /// </summary>
        [LocalizedCategory(category: "IM_Level", resourceObjectType: typeof(ProfinetWrapperDtmResources), 2)]
        [LocalizedDisplayName(displayName: "IM_InstallationDate", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        [LocalizedDescription(displayName: "IM_InstallationDate_Description", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        public string InstallationDate { get; }

        /// <summary>
        /// Gets the Ip Address.
        /// </summary>
        [LocalizedCategory(category: "Topology_UI_NetworkSettings", resourceObjectType: typeof(ProfinetWrapperDtmResources), 4)]
        [LocalizedDisplayName(displayName: "CommDtm_Ui_IP", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        public string IpAddress { get; }

        /// <summary>
        /// Gets the location (Level 1).
        /// </summary>
        [LocalizedCategory(category: "IM_Level", resourceObjectType: typeof(ProfinetWrapperDtmResources), 1)]
        [LocalizedDisplayName(displayName: "IM_Location", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        [LocalizedDescription(displayName: "IM_Location_Description", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        public string Location { get; }

        /// <summary>
        /// Gets the MAC address.
        /// </summary>
        [LocalizedCategory(category: "Topology_UI_NetworkSettings", resourceObjectType: typeof(ProfinetWrapperDtmResources), 4)]
        [LocalizedDisplayName(displayName: "CommDtm_Ui_Mac", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        public string MacAddress { get; }

        /// <summary>
        /// Gets the name of the device's master.
        /// </summary>
        [LocalizedCategory(category: "Topology_UI_NetworkSettings", resourceObjectType: typeof(ProfinetWrapperDtmResources), 4)]
        [LocalizedDisplayName(displayName: "Topology_UI_NetworkSettings_NameOfMaster", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        public string NameOfMaster { get; }

        /// <summary>
        /// Gets the order number (Level 0).
        /// </summary>
        [LocalizedCategory(category: "IM_Level", resourceObjectType: typeof(ProfinetWrapperDtmResources), 0)]
        [LocalizedDisplayName(displayName: "IM_OrderNumber", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        [LocalizedDescription(displayName: "IM_OrderNumber_Description", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        public string OrderNumber { get; }

        /// <summary>
        /// Gets the profile id.
        /// </summary>
        [LocalizedCategory(category: "IM_Level", resourceObjectType: typeof(ProfinetWrapperDtmResources), 0)]
        [LocalizedDisplayName(displayName: "IM_ProfileID", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        [LocalizedDescription(displayName: "IM_ProfileID_Description", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        public string ProfileId { get; }

        /// <summary>
        /// Gets the profile specific type.
        /// </summary>
        [LocalizedCategory(category: "IM_Level", resourceObjectType: typeof(ProfinetWrapperDtmResources), 0)]
        [LocalizedDisplayName(displayName: "IM_ProfileSpecificType", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        [LocalizedDescription(displayName: "IM_ProfileSpecificType_Description", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        public string ProfileSpecificType { get; }

        /// <summary>
        /// Gets the supported I&M levels.
        /// </summary>
        [LocalizedCategory(category: "IM_Level", resourceObjectType: typeof(ProfinetWrapperDtmResources), 0)]
        [LocalizedDisplayName(displayName: "IM_Supported", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        [LocalizedDescription(displayName: "IM_Supported_Description", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        public string Supported { get; }

        /// <summary>
        /// Gets the serial number.
        /// </summary>
        [LocalizedCategory(category: "IM_Level", resourceObjectType: typeof(ProfinetWrapperDtmResources), 0)]
        [LocalizedDisplayName(displayName: "IM_SerialNumber", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        [LocalizedDescription(displayName: "IM_SerialNumber_Description", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        public string SerialNumber { get; }

        /// <summary>
        /// Gets the signature.
        /// </summary>
        [LocalizedCategory(category: "IM_Level", resourceObjectType: typeof(ProfinetWrapperDtmResources), 4)]
        [LocalizedDisplayName(displayName: "IM_Signature", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        [LocalizedDescription(displayName: "IM_Signature_Description", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        public string Signature { get; }

        /// <summary>
        /// Gets the subnet mask.
        /// </summary>
        [LocalizedCategory(category: "Topology_UI_NetworkSettings", resourceObjectType: typeof(ProfinetWrapperDtmResources), 4)]
        [LocalizedDisplayName(displayName: "Topology_UI_NetworkSettings_SubnetMask", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        public string SubnetMask { get; }

        /// <summary>
        /// Gets the vendor id (Level 0).
        /// </summary>
        [LocalizedCategory(category: "IM_Level", resourceObjectType: typeof(ProfinetWrapperDtmResources), 0)]
        [LocalizedDisplayName(displayName: "IM_VendorID", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        [LocalizedDescription(displayName: "IM_VendorID_Description", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        public string VendorId { get; }

        /// <summary>
        /// Gets the version (Level 0).
        /// </summary>
        [LocalizedCategory(category: "IM_Level", resourceObjectType: typeof(ProfinetWrapperDtmResources), 0)]
        [LocalizedDisplayName(displayName: "IM_Version", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        [LocalizedDescription(displayName: "IM_Version_Description", resourceObjectType: typeof(ProfinetWrapperDtmResources))]
        public string Version { get; }

        /// <summary>
        /// Normalizes a MAC address string to six dash-separated pairs, or returns null when the
        /// string is empty or fails the hex check. Both public constructors rely on this null
        /// result to leave MacAddress empty.
        /// </summary>
        private static string GetDisplayMacAddress(string macAddress)
        {
            // Null and empty input is handled up front, so the regex calls never receive null,
            // which would make them throw ArgumentNullException.
            if (string.IsNullOrEmpty(macAddress))
            {
                return null;
            }

            // The validation pattern is unanchored. It passes whenever twelve consecutive hex
            // digits appear anywhere in the string, in either letter case.
            if (Regex.IsMatch(input: macAddress, pattern: SelectedDeviceData.macAddressValidationToken))
            {
                // The replacement groups characters two by two from the start of the string,
                // whatever they are. For example, "001122AABBCC" becomes "00-11-22-AA-BB-CC" with
                // the letter case preserved. An input that is already separated, such as
                // "00:11:22:AA:BB:CC", contains no run of twelve hex digits and falls through to
                // null.
                return Regex.Replace(input: macAddress, pattern: SelectedDeviceData.macAddressPattern, replacement: SelectedDeviceData.macAddressReplace);
            }

            // A string without twelve consecutive hex digits yields null instead of the raw text,
            // so MacAddress is either the formatted form or empty.
            return null;
        }

        /// <summary>
        /// Six capture groups of any two characters each. The pattern is used only after the
        /// validation pattern has matched.
        /// </summary>
        private const string macAddressPattern = "(.{2})(.{2})(.{2})(.{2})(.{2})(.{2})";

        /// <summary>
        /// Backreferences to the six groups, joined by dashes, giving the dash-separated output.
        /// </summary>
        private const string macAddressReplace = "$1-$2-$3-$4-$5-$6";

        /// <summary>
        /// Declared static readonly instead of const because string.Concat is not a compile-time
        /// constant. The value repeats a two-hex-digit capture group six times, which matches
        /// twelve hex digits in a row.
        /// </summary>
        private static readonly string macAddressValidationToken =
            string.Concat(values: Enumerable.Repeat(element: "([a-fA-F0-9]{2})", count: 6));
    }
}
