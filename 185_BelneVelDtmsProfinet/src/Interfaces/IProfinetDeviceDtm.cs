/*
 * Contract for a PROFINET device DTM: its AR id, active flag, GSDML proxy, device access point and
 * device list, plus events for device ID, IP address, activity and port changes. It also manages
 * partner connections between the device's ports and other stations. These can be listed or
 * removed all at once. They can also be removed by partner system tag, narrowed further by port
 * name and station name, or moved to a new station name.
 */
using System;
using System.Collections.Generic;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Common.Interfaces.Common;
using BelneVel.Dtms.Common.Interfaces.Profinet;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using BelneVel.Dtms.Profinet.Xml.Gsdml;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.Interfaces;

public interface IProfinetDeviceDtm : INamedDeviceDtm,
    IControllerData,
    IKpnxExport,
    INetworkInformation,
    IProvideLocalizableStrings,
    IModuleNameProvider
{
    event EventHandler<ushort> DeviceIdChanged;
    event EventHandler<string> IpAddressChanged;
    event EventHandler<bool> IsActiveChanged;
    event EventHandler<PortsChangedEventArgs> PortsChanged;

    ushort ArId { get; set; }

    IDeviceAccessPointItem DeviceAccessPointItem { get; }

    DeviceList DeviceList { get; }

    IGsdmlProxy GsdmlProxy { get; }

    bool IsActive { get; set; }

    IEnumerable<PartnerConnection> GetAllPartnerConnections();

    /// <summary>
    /// T, limited to AnySubmoduleItemBase, selects the kind of submodule returned; the result
    /// groups DTM submodules under their slot number.
    /// </summary>
    IDictionary<ushort, IEnumerable<SubModule>> GetDtmSubmodulesBySlotNumber<T>()
        where T : AnySubmoduleItemBase;

    bool IsLandaliaController(IDeviceIdentity deviceIdentity);

    void RemoveAllPartnerConnections();

    /// <summary>
    /// Tag-and-port overload; unlike the three-argument form it takes no partner station name.
    /// </summary>
    void RemovePartnerConnections(string partnerSystemTag, string partnerPortName);

    /// <summary>
    /// Broadest overload: only the partner system tag is given.
    /// </summary>
    void RemovePartnerConnections(string partnerSystemTag);

    /// <summary>
    /// Removes the partner connections to the given port of the given partner station.
    /// </summary>
    void RemovePartnerConnections(string partnerSystemTag, string partnerStationName, string partnerPortName);

    /// <summary>
    /// The port submodules of the device's modules, each with the slot number of its module.
    /// </summary>
    IEnumerable<Tuple<ushort, SubModule>> GetPortSubmodulesWithModuleNr();

    /// <summary>
    /// Takes the partner's old and new station names so connections recorded under the old name can
    /// be carried over to the new one.
    /// </summary>
    void UpdatePartnerConnections(ITopologyNameOfStation oldPartnerStationName,
        ITopologyNameOfStation newPartnerStationName);
}
