/*
 * Identifies one Profinet device port by port name, slot and subslot number, plus a full name
 * built from the owning station's name. The first constructor derives the port name from the
 * device's GSDML data and keeps the SubModule whose partner connections it exposes. The other two
 * constructors take the name directly, and the last one parses slot and subslot back out of it.
 * FullName raises a change notification and is rebuilt through the port name transformer whenever
 * UpdateFullName is called.
 */
using System;
using System.Collections.Generic;
using BelneVel.Dtms.Base.Topology.Infrastructure;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.ViewModel.Device;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Infrastructure
{
  public class ProfinetPortIdentification : NotifyPropertyChanged, IProfinetPortIdentification
  {
    private readonly SubModule submodule;
    private string fullName;

    public ProfinetPortIdentification(
      ITopologyServices topologyServices,
      IProfinetDeviceDtm deviceDtm,
      ProfinetConfiguredDeviceViewModel profinetDeviceVm,
      SubModule submodule,
      ushort slotNumber)
    {
      this.submodule = submodule;

      SlotNumber = slotNumber;
      SubslotNumber = submodule.subSlotNumber;
      // PortName is set before FullName because TransformToFullName reads this.PortName.
      PortName = GetPortName(topologyServices, deviceDtm, slotNumber, submodule.subSlotNumber);
      FullName = TransformToFullName(topologyServices, profinetDeviceVm.StationName);
    }

    public ProfinetPortIdentification(IDeviceViewModelBase ownerDevice, string name, ushort slotNumber, ushort subslotNumber)
    {
      PortName = name;
      SlotNumber = slotNumber;
      SubslotNumber = subslotNumber;
      FullName = TransformToFullName(new ProfinetTopologyServices(), ownerDevice.StationName);
    }

    public ProfinetPortIdentification(IDeviceViewModelBase ownerDevice, string name)
    {
      PortName = name;
      SlotNumber = GetSlotNumber(name);
      SubslotNumber = GetSubslotNumber(name);
      FullName = TransformToFullName(new ProfinetTopologyServices(), ownerDevice.StationName);
    }

    /// <summary>
    /// Reads the slot from the text after the ninth character, so "port-001-00002" gives 2; names
    /// of nine characters or fewer give 0.
    /// </summary>
    private ushort GetSlotNumber(string portName)
    {
      if (portName.Length < 9)
      {
        return 0;
      }

      ushort.TryParse(portName.Substring(9), out var parsedSlotNumber);
      return parsedSlotNumber;
    }

    /// <summary>
    /// Reads the three digits after "port-" and adds 0x8000, so "port-001" gives 0x8001; if those
    /// digits don't parse, the result stays 0.
    /// </summary>
    private ushort GetSubslotNumber(string portName)
    {
      if (ushort.TryParse(portName.Substring(5, 3), out var parsedSubslotNumber))
      {
        parsedSubslotNumber += 0x8000;
      }

      return parsedSubslotNumber;
    }

    /// <summary>
    /// Devices with ports outside the DAP get a name that also encodes the slot; otherwise only the
    /// subslot relative to the interface subslot is used.
    /// </summary>
    private string GetPortName(ITopologyServices topologyServices, IProfinetDeviceDtm profinetDevice, ushort slotNumber, ushort subslotNumber)
    {
      var deviceInterfaceSubslotNumber = profinetDevice.GsdmlProxy.GetInterfaceSubslotNumber();

      if (!profinetDevice.GsdmlProxy.DeviceHasPortsOnlyInDap)
      {
        return ((IProfinetPortNameTransformer)topologyServices.PortNameTransformer)
          .ToPortNameMultipleInterface(slotNumber, subslotNumber, deviceInterfaceSubslotNumber);
      }

      return ((IProfinetPortNameTransformer)topologyServices.PortNameTransformer)
        .ToPortName(subslotNumber, deviceInterfaceSubslotNumber);
    }

    /// <summary>
    /// Only the first constructor stores a submodule for these accessors to use.
    /// </summary>
    public List<PartnerConnection> PartnerConnections
    {
      get
      {
        return this.submodule.PartnerConnections;
      }

      set
      {
        this.submodule.PartnerConnections = value;
      }
    }

    public string FullName
    {
      get
      {
        return this.fullName;
      }
      private set
      {
        this.fullName = value;
        FirePropertyChanged(() => FullName);
      }
    }

    public string PortName
    {
      get;
      set;
    }

    public void UpdateFullName(ITopologyServices topologyServices, ITopologyNameOfStation stationName)
    {
      this.FullName = TransformToFullName(topologyServices, stationName);
    }

    /// <summary>
    /// Copies name, slot and subslot only from another ProfinetPortIdentification; other types are
    /// ignored, and FullName is not rebuilt here.
    /// </summary>
    public void UpdateWithPartner(IPortIdentification partnerPortIdentification)
    {
      if (partnerPortIdentification is ProfinetPortIdentification partner)
      {
        this.PortName = partner.PortName;
        this.SlotNumber = partner.SlotNumber;
        this.SubslotNumber = partner.SubslotNumber;
      }
    }

    public ushort SubslotNumber { get; set; }

    public ushort SlotNumber { get; set; }

    /// <summary>
    /// Parses the text after the "port-" prefix, ignoring case. "port-002" gives 2, while a name
    /// with a slot suffix such as "port-001-00002" fails to parse and gives 0, as does an empty
    /// name.
    /// </summary>
    public int Number
    {
      get
      {
        if (String.IsNullOrEmpty(this.PortName))
        {
          return 0;
        }

        if (Int32.TryParse(this.PortName.ToLower().Substring("port-".Length), out var localId))
        {
          return localId;
        }

        return 0;
      }
    }

    private string TransformToFullName(ITopologyServices topologyServices, string stationName)
    {
      return topologyServices.PortNameTransformer.ToPortFullName(stationName, this.PortName);
    }

    /// <summary>
    /// A null station name is passed on as a null display name.
    /// </summary>
    private string TransformToFullName(ITopologyServices topologyServices, ITopologyNameOfStation stationName)
    {
      string displayedStationName = null;

      if (stationName != null)
      {
        displayedStationName = stationName.DisplayName;
      }

      return this.TransformToFullName(topologyServices, displayedStationName);
    }
  }
}
