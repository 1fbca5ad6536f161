/*
 * Builds a parent/child list of EtherCAT devices under a communication DTM and normalizes their
 * topology parameters before writing them back. Create walks the FDT container from the
 * communication channel. It follows only the sub-channels that qualify, keeps each device that has
 * EtherCAT parameters, and then computes auto-increment addresses. InitializeDevices then creates
 * default connections, links devices that have no previous port, recomputes auto-increment
 * addresses if links were added, resolves duplicate alias and bus addresses, and selects the
 * reference clock. Finally it pushes each slave's cached parameters to its DTM and reports any
 * value the DTM did not keep.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Syritia.Fdt.Container;
using EcCore;
using EcEniEngine;
using Jigfdt.Fdt100;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Base.Notifiers;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml;
using BelneVel.Dtms.Common.Xml.DTMParameterSchema;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Common.Xml.FDTEtherCATChannelParameterSchema;
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;


namespace BelneVel.Dtms.EtherCat.DeviceModel
{
  /// <summary>
  /// Topology object class for EtherCAT devices in a network.
  /// </summary>
  [DebuggerDisplay("{Dtm} ,  {SystemTag}")]
  public class EtherCatDevice
  {
    /// <summary>
    /// GUIDs compared in UseChannel; a sub-channel qualifies only with the EtherCAT bus category
    /// and an eBus cable or backplane physical layer.
    /// </summary>
    private static readonly Guid etherCatGuid =
     BusProtocolExtensions.ToGuid(BusProtocols.EtherCAT);

    private static readonly Guid ebusCableGuid =
        BusProtocolExtensions.ToGuid(PhysicalLayers.EBusCable);

    private static readonly Guid ebusBackplaneGuid =
        BusProtocolExtensions.ToGuid(PhysicalLayers.EBusBackPlane);

    /// <summary>
    /// Lazily filled by Parameters and shared by all the topology passes, which edit it in place;
    /// Rest and Update replace it.
    /// </summary>
    private DTMParameterRoot parameters;
    /// <summary>
    /// Built on the first read of IoChannels and never rebuilt; Rest does not clear it.
    /// </summary>
    private ReadOnlyCollection<IFdtChannel> channels;
    /// <summary>
    /// Per-channel cache filled by GetChannelParameters so each channel's parameters are fetched
    /// and parsed only once.
    /// </summary>
    private Dictionary<IFdtChannel, FDTEtherCATChannelParameterRoot> channelParameters = new Dictionary<IFdtChannel, FDTEtherCATChannelParameterRoot>();



    /// <summary>
    /// Maps physics-string positions 1 to 3 onto ports B, C and D, and gives the port order used
    /// for auto-increment addressing; port A is never chosen as an outgoing port.
    /// </summary>
    internal static readonly port[] PortsToConsiderForAddressing = new port[] { port.B, port.C, port.D };

    /// <summary>
    /// Force <see cref="Parameters"/> to be reloaded
    /// </summary>
    public void Rest()
    {
      // Only the parameter cache is dropped; the IoChannels list and the per-channel parameter
      // cache stay as they are.
      this.parameters = null;
    }

    /// <summary>
    /// Gets the device DTM instance.
    /// </summary>
    public IDtm Dtm { get; private set; }

    /// <summary>
    /// Gets the system tag of the DTM instance.
    /// </summary>
    public string SystemTag { get; private set; }

    /// <summary>
    /// Returns the parameters for this EtherCAT device.
    /// </summary>
    public DTMParameterRoot Parameters
    {
      get
      {
        // The first read fetches synchronously from the DTM; later reads return the same object,
        // so edits made by the initialization passes persist until Update or Rest.
        return this.parameters ?? (this.parameters = GenericEtherCatDeviceDtm.GetParametersSync(this.Dtm));
      }
    }

    /// <summary>
    /// Gets the parent node in the topology.
    /// </summary>
    public EtherCatDevice Parent { get; private set; }

    /// <summary>
    /// Gets the automatic incrementing address of the device.
    /// </summary>
    public UInt16 AutoIncAddress { get; private set; }

    /// <summary>
    /// Determines wether the device is the master.
    /// </summary>
    public bool IsMaster { get { return this.Parent == null; } }

    /// <summary>
    /// Determines wether the device is the master clock.
    /// </summary>
    public bool IsClockMaster
    {
      get
      {
        // A device without a parent is the root, whose DTM is cast to EtherCatCommunicationDtm;
        // any other DTM type here throws InvalidCastException.
        if (this.IsMaster)
          return ((EtherCatCommunicationDtm)this.Dtm).IsClockMaster;
        else
        {
          // A slave counts as clock master only if it has a DistributedClock section with
          // referenceClock set, which InitializeMasterClock assigns.
          FDTEtherCATParameterSchema.DistributedClock dc = (this.Parameters.GetEtherCatParameters().DistributedClock);
          return (dc != null) && (dc.referenceClock);
        }
      }
    }

    /// <summary>
    /// Returs the IO channels of the device.
    /// </summary>
    public ReadOnlyCollection<IFdtChannel> IoChannels
    {
      get
      {
        if (this.channels == null)
        {
          IDtmChannel dtm = this.Dtm as IDtmChannel;
          List<IFdtChannel> list = new List<IFdtChannel>();
          DtmDevice dtmDevice = this.Parameters.DtmDevice;
          // If the DTM is not an IDtmChannel or has no DtmDevice section, an empty list is cached.
          if (dtm != null && dtmDevice != null)
          {
            foreach (object item in dtm.GetChannels())
            {
              IFdtChannel channel = item as IFdtChannel;
              // Exclude topology channels
              if ((channel != null) && !(channel is IFdtChannelSubTopology))
                list.Add(channel);
            }
          }
          this.channels = new ReadOnlyCollection<IFdtChannel>(list);
        }
        return this.channels;
      }
    }

    /// <summary>
    /// Gets the device's parameters for the specified IO channel.
    /// </summary>
    public FDTEtherCATChannelParameterRoot GetChannelParameters(IFdtChannel ioChannel)
    {
      // Only channels returned by IoChannels are accepted, so sub-topology channels are rejected
      // here with IndexOutOfRangeException.
      if (!this.IoChannels.Contains(ioChannel))
        throw new IndexOutOfRangeException("ioChannel");
      if (!this.channelParameters.ContainsKey(ioChannel))
      {
        // Requested under the fixed FDT protocol identifier and parsed once; later calls return
        // the cached object.
        FDTEtherCATChannelParameterRoot data = FDTEtherCATChannelParameterRoot.Parse(ioChannel.GetChannelParameters(
          "FDT",
          "F3D5F96F-BB67-4210-9A8A-0D98B4C426DA"));
        this.channelParameters.Add(ioChannel, data);
      }
      return this.channelParameters[ioChannel];
    }

    public override string ToString()
    {
      return string.Format("{0}, {1}", this.SystemTag, this.Dtm);
    }


    /// <summary>
    /// An empty or null system tag, or a null DTM, throws; a null parent marks the device as the
    /// master.
    /// </summary>
    internal EtherCatDevice(EtherCatDevice parent, string systemTag, IDtm dtm)
    {
      if (string.IsNullOrEmpty(systemTag))
        throw new ArgumentNullException("systemTag");
      if (dtm == null)
        throw new ArgumentNullException("dtm");
      this.SystemTag = systemTag;
      this.Dtm = dtm;
      this.Parent = parent;
    }

    /// <summary>
    /// Adapter for the system tag to DTM pairs yielded by FdtHelper.GetDtmsForChannel.
    /// </summary>
    private EtherCatDevice(EtherCatDevice parent, KeyValuePair<string, IDtm> dtm) : this(parent, dtm.Key, dtm.Value) { }

    /// <summary>
    /// Depth-first pass that gives this device the current address and then decrements it. For
    /// ports B, C and D in order, it recurses into each connected, non-disconnectable child whose
    /// PreviousPort names this device and that port, and returns the next unused address. Trace:
    /// master with X on port B and Y on X port B, starting at 65536. X gets 0 through the unchecked
    /// cast, Y gets 65535 (0xFFFF), and 65534 is returned.
    /// </summary>
    private static int ComputeAutoIncAddresses(IList<EtherCatDevice> devices, EtherCatDevice device, int address)
    {
      // Define addr for device
      if (!device.IsMaster)
        device.AutoIncAddress = unchecked((UInt16)(address--));

      // Iterate over all ports then over all devices
      foreach (port p in PortsToConsiderForAddressing)
      {
        // Starting at the current address means that a port with no children leaves the address
        // unchanged after the Math.Min below.
        int subAddr = Math.Min(address, Int32.MaxValue);
        foreach (EtherCatDevice d in devices)
        {
          if (!d.IsMaster)
          {
            EtherCAT parameters = d.Parameters.GetEtherCatParameters();
            if (parameters != null)
            {
              EtherCATDeviceIdentity di = parameters.EtherCATDeviceIdentity;
              if (!di.disconnectable)
              {
                PreviousPort pp = di.PreviousPort;
                if (pp != null && pp.fdt_systemTag == device.SystemTag && pp.port == p)
                  subAddr = Math.Min(subAddr, ComputeAutoIncAddresses(devices, d, address));
              }
            }
          }
        }
        // Addresses only decrease, so the minimum is the first free address after the subtrees
        // already walked.
        address = Math.Min(subAddr, address);
      }
      return address;
    }

    /// <summary>
    /// Expects devices[0] to be the master, as Create adds it first; an empty list throws.
    /// </summary>
    private static void ComputeAutoIncAddresses(IList<EtherCatDevice> devices)
    {

      // First compute auto-inc addresses of real modules
      int addr = ComputeAutoIncAddresses(devices, devices[0], UInt16.MaxValue + 1);

      // And then virtual modules
      foreach (EtherCatDevice d in devices)
      {
        if (!d.IsMaster)
        {
          EtherCAT parameters = d.Parameters.GetEtherCatParameters();
          // No null check here, relying on Create having kept only devices whose EtherCAT
          // parameters are non-null.
          if (parameters.EtherCATDeviceIdentity.disconnectable)
            addr = ComputeAutoIncAddresses(devices, d, addr);
        }
      }

    }

    /// <summary>
    /// Creates a hierarchical structure of EtherCAT devices using the system tags and parameters of a communication channel.
    /// </summary>
    /// <param name="commChannel"></param>
    public static List<EtherCatDevice> Create(EtherCatCommunicationChannel commChannel)
    {
      // The channel's owner must be an EtherCatCommunicationDtm, or the cast throws.
      EtherCatCommunicationDtm dtm = (EtherCatCommunicationDtm)commChannel.Owner;
      List<EtherCatDevice> devices = new List<EtherCatDevice>();

      // The root goes in first so that the address wrapper can take devices[0] as the master.
      EtherCatDevice root = new EtherCatDevice(null, dtm.SystemTag, dtm);
      devices.Add(root);

      EtherCatDevice.Create(root, devices, dtm.Container, commChannel);

      // Auto-increment addresses are computed from the PreviousPort links as they are loaded,
      // before any linking done by InitializeDevices.
      ComputeAutoIncAddresses(devices);

      return devices;
    }

    /// <summary>
    /// Returns null, not an empty list, when the DTM is null, has no channel references, or none
    /// pass UseChannel; IsReferenced treats null as matching nothing.
    /// </summary>
    private static List<ChannelReference> GetSubChannelsToConsider(IDtm deviceDtm)
    {
      if (deviceDtm == null)
        return null;
      ChannelReferences refs = GenericEtherCatDeviceDtm.GetParametersSync(deviceDtm).DtmDevice.fdt_ChannelReferences;
      if (refs == null)
        return null;

      List<ChannelReference> result = null;
      foreach (ChannelReference reference in refs.ChannelReference)
      {
        if (UseChannel(reference))
        {
          if (result == null)
            result = new List<ChannelReference>();
          result.Add(reference);
        }
      }

      return result;
    }

    /// <summary>
    /// Compares the part of the channel path after the first '/' with each reference idref, so
    /// "Tag/Ch2" matches idref "Ch2"; a path with no '/' never matches.
    /// </summary>
    private static bool IsReferenced(IFdtChannel channel, IEnumerable<ChannelReference> references)
    {
      if (references == null)
        return false;
      string channelPath = channel.GetChannelPath();
      int ix = channelPath.IndexOf('/');
      if (ix < 0)
        return false;
      string channelName = channelPath.Substring(ix + 1);
      foreach (var r in references)
      {
        if (channelName == r.idref)
          return true;
      }
      return false;
    }



    /// <summary>
    /// Adds devices in depth-first preorder, passing the owning device as parent so that each
    /// child's Parent is the device whose sub-channel it sits under.
    /// </summary>
    private static void Create(EtherCatDevice parent, IList<EtherCatDevice> devices, IFdtContainer fdtContainer, IFdtChannel commChannel)
    {
      foreach (KeyValuePair<string, IDtm> dtm in FdtHelper.GetDtmsForChannel(fdtContainer, commChannel))
      {
        // The device is built before the check because its Parameters must be read; a skipped
        // DTM's sub-channels are never explored.
        var d = new EtherCatDevice(parent, dtm);
        if (d.Parameters.GetEtherCatParameters() == null)
          // Not every device has EtherCAT parameters.
          // Thus we have to skipp this DTM instances.
          continue;
        devices.Add(d);

        List<ChannelReference> subChannelsToConsider = GetSubChannelsToConsider(dtm.Value);

        IDtmChannel channelDTM = dtm.Value as IDtmChannel;
        if (channelDTM != null)
        {
          foreach (IFdtChannel subChannel in channelDTM.GetChannels())
          {
            if (IsReferenced(subChannel, subChannelsToConsider))
            {
              Create(d, devices, fdtContainer, subChannel);
            }
          }
        }
      }
    }

    /// <summary>
    /// A reference qualifies only with channel information that lists a Reconfigurable mode and an
    /// EtherCAT bus category with an eBus backplane or cable physical layer.
    /// </summary>
    private static bool UseChannel(ChannelReference channelReference)
    {
      bool channelUseable = false;
      if (channelReference.ChannelInformation == null)
        return false;

      foreach (ChannelMode mode in channelReference.ChannelInformation.ChannelModes.ChannelMode)
      {
        if (mode.channelMode == channelMode.Reconfigurable)
        {
          channelUseable = true;
          break;
        }
      }
      if (!channelUseable)
        return false;

      foreach (BusCategory busCategory in channelReference.ChannelInformation.BusCategories.BusCategory)
      {
        if (busCategory.busCategory.Equals(etherCatGuid) &&
          busCategory.PhysicalLayer != null &&
          busCategory.PhysicalLayer.Length > 0)
        {
          foreach (var pl in busCategory.PhysicalLayer)
          {
            if (pl.physicalLayer == ebusBackplaneGuid ||
              pl.physicalLayer == ebusCableGuid)
            {
              return true;
            }
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Links at most one slave per call and returns true when it does;
    /// InitializeAllUnconnectedPorts repeats it until nothing changes. The first character of a
    /// slave's physics string must match the candidate's physics character at position c (1 to 3),
    /// which selects port B, C or D. For example, candidate physics "YYY" offers B at c=1, and C at
    /// c=2 if B is taken.
    /// </summary>
    private static bool InitializeUnconnectedPorts(IList<EtherCatDevice> devicesList)
    {
      var subDevices = devicesList.Where(d => !d.IsMaster).ToList();
      foreach (var subDevice in subDevices)
      {
        var identity = subDevice.Parameters.GetEtherCatParameters().EtherCATDeviceIdentity;
        if (identity.PreviousPort == null)
        {
          var physics = subDevice.Parameters.GetEtherCatParameters().EtherCATDeviceIdentity.physics;
          var subDevicePortChar = physics[0];

          // Candidates are scanned from the end of the list and limited to the slave's parent or
          // siblings.
          for (int i = devicesList.Count - 1; i >= 0; i--)
          {
            var candidateDevice = devicesList[i];
            if (candidateDevice != subDevice &&
              (candidateDevice == subDevice.Parent || candidateDevice.Parent == subDevice.Parent))
            {
              // The master is treated as having a single outgoing position at index 1, which maps
              // to port B.
              var candidatePhysics = candidateDevice.IsMaster ? " Y"
                  : candidateDevice.Parameters.GetEtherCatParameters().EtherCATDeviceIdentity.physics;
              for (int c = 1; c < candidatePhysics.Length; c++)
              {
                if (candidatePhysics[c] == subDevicePortChar)
                {
                  port freePort = PortsToConsiderForAddressing[c - 1];
                  // The port must be unused, and linking must not close a loop back through the
                  // slave itself.
                  if (DevicePortIsAvailable(candidateDevice, freePort, subDevices) &&
                    !IsChainConnection(subDevice, candidateDevice, subDevices))
                  {
                    // Only the cached parameters change here; the DTM receives them later through
                    // Update.
                    identity.PreviousPort = new PreviousPort
                    {
                      fdt_systemTag = candidateDevice.SystemTag,
                      port = freePort
                    };
                    return true;
                  }
                }
              }
            }
          }
        }
      }

      return false;
    }

    private static bool InitializeAllUnconnectedPorts(IList<EtherCatDevice> devicesList)
    {
      bool linked = false;
      while (InitializeUnconnectedPorts(devicesList))
        linked = true;
      return linked;
    }

    /// <summary>
    /// A port is taken when any listed device's PreviousPort names this device's system tag and
    /// that port.
    /// </summary>
    private static bool DevicePortIsAvailable(EtherCatDevice device, port port, IEnumerable<EtherCatDevice> devicesList)
    {
      return !devicesList
          .Select(d => d.Parameters.GetEtherCatParameters().EtherCATDeviceIdentity.PreviousPort)
          .Where(p => p != null)
          .Any(p => p.fdt_systemTag == device.SystemTag && p.port.Equals(port));
    }

    /// <summary>
    /// Follows PreviousPort links upward from the candidate and returns true if the walk reaches
    /// device. The walk stops with false at a missing link, at an unknown system tag, or at a
    /// device already visited, so an existing cycle cannot loop forever.
    /// </summary>
    private static bool IsChainConnection(EtherCatDevice device, EtherCatDevice candidateDevice,
                IList<EtherCatDevice> devicesList)
    {
      var visited = devicesList.ToDictionary(x => x, y => false);

      while (true)
      {
        var params2 = candidateDevice.Parameters.GetEtherCatParameters();
        var parent = params2?.EtherCATDeviceIdentity.PreviousPort;
        if (parent == null)
          return false;

        EtherCatDevice candidateParent = devicesList.FirstOrDefault(d => d.SystemTag == parent.fdt_systemTag);
        if (candidateParent == null)
          return false;
        if (visited[candidateParent])
          return false;
        if (candidateParent == device)
          return true;

        visited[candidateParent] = true;
        candidateDevice = candidateParent;
      }
    }

    /// <summary>
    /// Aliases and bus addresses share one list of known values, so a bus address equal to an
    /// earlier alias also counts as a duplicate. A duplicate alias is reset to 0. A duplicate bus
    /// address is reset to "0" and loses its previous port.
    /// </summary>
    private static void InitializePhysicalAddresses(IList<EtherCatDevice> devices)
    {
      // Fixups of bad parameters

      List<UInt16> knownAddresses = new List<UInt16>();
      foreach (EtherCatDevice d in devices)
      {
        if (!d.IsMaster)
        {
          EtherCAT parameters = d.Parameters.GetEtherCatParameters();
          EtherCATDeviceIdentity identity = parameters.EtherCATDeviceIdentity;
          if (identity.alias != 0)
          {
            if (knownAddresses.Contains(identity.alias))
              identity.alias = 0;
            else
              knownAddresses.Add(identity.alias);
          }
          UInt16 addr = parameters.GetEtherCatAddress();
          if (addr != 0)
          {
            if (knownAddresses.Contains(addr))
            {
              identity.fdt_busAddress = "0";
              identity.PreviousPort = null;
            }
            else
              knownAddresses.Add(addr);
          }
        }
      }

      // Assign addresses
      bool xfixups = false;
      // Each slave left with address 0 gets the lowest unused value from here upward, and the
      // counter is never reset. For example, if 1001 and 1002 are known, the first unaddressed
      // slave gets 1003 and the next one searches from 1004.
      UInt16 startAddress = 1001;
      foreach (var device in devices)
      {
        if (device.IsMaster)
          continue;

        if (device.Parameters.GetEtherCatParameters().GetEtherCatAddress() != 0)
          continue;
        while (knownAddresses.Contains(startAddress))
          startAddress++;
        device.Parameters.GetEtherCatParameters().EtherCATDeviceIdentity.fdt_busAddress =
          startAddress.ToString(CultureInfo.InvariantCulture);
        knownAddresses.Add(startAddress);

        // NOTE: This is necessary to fix a bug on the runtime side where (simulated) device DTMs
        // are not given the information about their address when re-opening an existing project file.
        var sd = device.Dtm as GenericEtherCatDeviceDtm;
        if (sd != null && sd.EcDeviceDtm != null && sd.EcDeviceDtm.GetSlave() != null)
          sd.EcDeviceDtm.SetAddress(startAddress);
        // The new address is written to the DTM at once, not only in the cache.
        FdtHelper.SetParameters(device.Dtm, device.Parameters);

        xfixups = true;
      }

      // In case we changed the default address we want to figure out whether
      // this has caused another change.
      if (xfixups)
        InitializeUnconnectedPorts(devices);
    }

    /// <summary>
    /// Compares seven parameter groups and writes only when at least one differs. It then re-reads
    /// the DTM and reports each group the DTM did not take.
    /// </summary>
    internal static void Update(IDtm dtm, DTMParameterRoot targetParameters, DtmMessageNotifier notifier)
    {
      FDTEtherCATParameterSchema.EtherCAT currentParams = FdtHelper.GetParameters(dtm).GetEtherCatParameters();
      FDTEtherCATParameterSchema.EtherCAT targetParams = targetParameters.GetEtherCatParameters();
      if (ParameterHelper.EqualsPreviousPort(currentParams, targetParams) &&
          ParameterHelper.EqualsAddress(currentParams, targetParams) &&
          ParameterHelper.EqualsAlias(currentParams, targetParams) &&
          ParameterHelper.EqualsReferenceClock(currentParams, targetParams) &&
          ParameterHelper.EqualsFmmus(currentParams, targetParams) &&
          ParameterHelper.EqualsPdoBitPositions(currentParams, targetParams) &&
          ParameterHelper.EqualsDisconnectable(currentParams, targetParams))
        return;
      FdtHelper.SetParameters(dtm, targetParameters);

      CheckIfNotSaved(dtm, targetParams, notifier);
    }

    private static void CheckIfNotSaved(IDtm dtm, FDTEtherCATParameterSchema.EtherCAT targetParams, DtmMessageNotifier notifier)
    {
      // Re-reads from the DTM rather than trusting the write call, so any value the DTM rejected
      // or changed shows up as a difference.
      FDTEtherCATParameterSchema.EtherCAT currentParams = FdtHelper.GetParameters(dtm).GetEtherCatParameters();
      string name = currentParams.EtherCATDeviceIdentity.fdt_name;
      if (!ParameterHelper.EqualsPreviousPort(targetParams, currentParams))
        notifier.NotifyError("ecat_FailedToSetPreviousPort", name);
      if (!ParameterHelper.EqualsDisconnectable(targetParams, currentParams))
        notifier.NotifyError("ecat_FailedToSetDisconnectable", name);
      if (!ParameterHelper.EqualsAddress(targetParams, currentParams))
        notifier.NotifyError("ecat_FailedToSetEcatAddress", name);
      if (!ParameterHelper.EqualsAlias(targetParams, currentParams))
        notifier.NotifyError("ecat_FailedToSetAlias", name);
      if (!ParameterHelper.EqualsReferenceClock(targetParams, currentParams))
        notifier.NotifyError("ecat_FailedToSetDc", name);
      if (!ParameterHelper.EqualsFmmus(targetParams, currentParams))
        notifier.NotifyError("ecat_FailedToSetFmmu", name);
      if (!ParameterHelper.EqualsPdoBitPositions(targetParams, currentParams))
        notifier.NotifyError("ecat_FailedToSetPdoBitPositions", name);
    }

    /// <summary>
    /// The master is never written. The stored parameters are then replaced with what the DTM
    /// actually holds.
    /// </summary>
    internal void Update(DtmMessageNotifier notifier)
    {
      if (this.IsMaster)
        return;
      Update(this.Dtm, this.parameters, notifier);
      this.parameters = FdtHelper.GetParameters(this.Dtm);
    }

    /// <summary>
    /// Among slaves with distributed clock enabled, picks the one with the lowest ToBusPosition
    /// value of its auto-increment address, and ties keep the earlier one in the list. It then sets
    /// referenceClock true on that slave only and false on every other slave that has a
    /// DistributedClock section; if none is enabled, all are false.
    /// </summary>
    private static void InitializeMasterClock(IEnumerable<EtherCatDevice> devices)
    {
      // Select master clock
      EtherCatDevice master = null;
      foreach (EtherCatDevice d in devices)
      {
        if (!d.IsMaster)
        {
          FDTEtherCATParameterSchema.DistributedClock dc = (d.Parameters.GetEtherCatParameters().DistributedClock);
          if (dc != null && dc.enabled)
          {
            if (master == null)
              master = d;
            else if (master.AutoIncAddress.ToBusPosition() > d.AutoIncAddress.ToBusPosition())
              master = d;
          }
        }
      }

      // And apply to parameters
      foreach (EtherCatDevice d in devices)
      {
        if (!d.IsMaster)
        {
          FDTEtherCATParameterSchema.DistributedClock dc = (d.Parameters.GetEtherCatParameters().DistributedClock);
          if (dc != null)
            dc.referenceClock = d == master;
        }
      }
    }

    /// <summary>
    /// Same as the three-argument overload with rebuild set to false.
    /// </summary>
    public static bool InitializeDevices(EtherCatCommunicationChannel commChannel, IList<EtherCatDevice> devices)
    {
      return InitializeDevices(commChannel, devices, false);
    }
    /// <summary>
    /// The order matters: addresses come after linking, and clock selection comes after the
    /// auto-increment addresses it compares. The return value is only the result of
    /// CreateDefaultConnections.
    /// </summary>
    public static bool InitializeDevices(EtherCatCommunicationChannel commChannel, IList<EtherCatDevice> devices, bool rebuild)
    {
      EtherCatCommunicationDtm dtm = commChannel?.Owner as EtherCatCommunicationDtm;
      if (dtm == null)
        return false;

      // A container that is not an ISyritiaFdtContainer yields a null site for the environment and
      // configuration lookups.
      ISyritiaFdtContainer container = dtm?.Container as ISyritiaFdtContainer;
      IEnvironment environment = dtm.ControllerEnvironment;
      if (environment == null)
        environment = EnvironmentProvider.GetEnvironment(container?.Site);
      bool ret = DefaultConnectionCreator.CreateDefaultConnections(
          environment, devices,
          new ConfigurationRootProvider(container?.Site, dtm.UserPreferredConnectionsConfig), rebuild);

      // After a bus scan, linking is delegated to the communication DTM; otherwise all unconnected
      // ports are linked here. Auto-increment addresses are recomputed only if some link was
      // added.
      if (dtm.EcCommDtm.IsAfterBusScan() ? dtm.EcCommDtm.InitializeUnconnectedPorts(devices) : InitializeAllUnconnectedPorts(devices))
        ComputeAutoIncAddresses(devices);

      InitializePhysicalAddresses(devices);
      InitializeMasterClock(devices);

      foreach (EtherCatDevice device in devices)
      {
        device.Update(dtm.DtmMessageNotifier);
      }
      return ret;
    }

    /// <summary>
    /// Gets a <see cref="EtherCatDevice"/> device from a collection of devices by its system tag.
    /// </summary>
    /// <param name="devices">Collection of EtherCAT devices.</param>
    /// <param name="channelPathOrSystemTag">Channel path or system tag of the device.</param>
    public static EtherCatDevice Get(IEnumerable<EtherCatDevice> devices, string channelPathOrSystemTag)
    {
      // Get first channel path element, which is the system tag in the context of this communication protocol
      int ix = channelPathOrSystemTag.IndexOf('/');
      // Only the part before the first '/' is compared, so "Tag1/Ch" looks up "Tag1". The first
      // device with that tag wins, and null is returned when none matches.
      if (ix >= 0)
        channelPathOrSystemTag = channelPathOrSystemTag.Substring(0, ix);
      foreach (var device in devices)
      {
        if (device.SystemTag == channelPathOrSystemTag)
          return device;
      }
      return null;
    }
  }
}
