/*
 * Sets up EtherCAT device connections by writing each slave's PreviousPort, the device and port it
 * hangs behind. CreateDefaultConnections runs only when forced or when some slave is unconnected.
 * It first clears dangling previous ports, then restores each device's PreferredPreviousPort, and
 * then applies the configured preferred-connection definitions. For those definitions, devices are
 * matched by device type name and an index that comes from their order in the list. The returned
 * flag reflects only changes made by the definition step.
 */
namespace BelneVel.Dtms.EtherCat.DeviceModel
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using BelneVel.Dtms.Base.Interfaces;
  using BelneVel.Dtms.Common.Xml;
  using BelneVel.Dtms.EtherCat.Configuration;

  internal static class DefaultConnectionCreator
  {
    /// <summary>
    /// Returns false when nothing needs connecting or when no configuration, device types or
    /// preferred connections are available. Otherwise it returns whether any device's connection
    /// data was rewritten by the definition step.
    /// </summary>
    internal static bool CreateDefaultConnections(IEnvironment wovEnvironment, IList<EtherCatDevice> devices, IConfigurationRootProvider configurationProvider, bool forceRebuildConnections)
    {
      // This is evaluated even when a rebuild is forced, because it also nulls every PreviousPort
      // that names a device no longer in the list.
      bool unconnectedExists = UnconnectedExists(devices);
      if (!forceRebuildConnections && !unconnectedExists)
      {
        return false;
      }

      // This runs before the configuration check, so preferred ports are restored even when no
      // configuration is available.
      CheckAndAssignPreferredPreviousPorts(devices);
      // If the provider is null, configuration stays null and the check below returns false.
      ConfigurationRoot configuration = configurationProvider?.GetConfiguration();

      if (configuration?.DeviceTypes == null || configuration.DeviceTypes.Length == 0 ||
       configuration.PreferredConnections == null || configuration.PreferredConnections.Length == 0)
      {
        return false;
      }

      return AssignDefaultPreferredPreviousPorts(wovEnvironment, devices, configuration.DeviceTypes, configuration.PreferredConnections);
    }

    /// <summary>
    /// Returns true if any slave has no previous port, or has one whose system tag matches no
    /// device in the list. Each such dangling PreviousPort is set to null, so later steps treat
    /// these devices as free.
    /// </summary>
    private static bool UnconnectedExists(IList<EtherCatDevice> devices)
    {
      bool unconnectedExists = false;
      HashSet<string> systemtags = GetDeviceSystemTagHash(devices);
      IEnumerable<EtherCatDevice> unconnectedDevices = devices.Where(x => IsUnconnected(x, systemtags));

      foreach (EtherCatDevice unconnectedDevice in unconnectedDevices)
      {
        unconnectedExists = true;
        FDTEtherCATParameterSchema.EtherCATDeviceIdentity parameters = unconnectedDevice.Parameters.GetEtherCatParameters()?.EtherCATDeviceIdentity;

        if (parameters != null)
        {
          parameters.PreviousPort = null;
        }
      }

      return unconnectedExists;
    }

    /// <summary>
    /// During project loading, this checks whether a connection associated with some device is lost because the concerned previous device doesn't exist.
    /// The connection of a device to the previous may be lost for 2 reasons:
    /// - The previous device is explicitely deleted in the GUI.
    /// - For FDT0.8 projects, the FDT0.8 -> FDT1.3 migration reads the previous devices and their fomerely declared ports from the bus address.
    ///   We now ignore the port information from the bus address. Which devices accept which ports is now determined by the device online parameters only,
    ///   e.g. the NumberOfInterfaces and SupportedInterfaces according to the EtherCAT specification,
    ///   which the FastSet implementors overwrote with their products' individuals values.
    /// If the previous device has been lost, we try to find another suitable device matching the device type definition.
    /// If found, a port on this device is routed to the concerned device.
    /// </summary>
    private static void CheckAndAssignPreferredPreviousPorts(IList<EtherCatDevice> devices)
    {
      foreach (var deviceToConnect in devices)
      {
        if (deviceToConnect.IsMaster)
        {
          continue;
        }

        FDTEtherCATParameterSchema.EtherCATDeviceIdentity identityOfDeviceToConnect = deviceToConnect.GetEtherCatDeviceIdentity();
        // Only devices that carry a PreferredPreviousPort take part in the restore.
        if (identityOfDeviceToConnect.PreferredPreviousPort == null) 
        {
          continue;
        }

        EtherCatDevice preferredPreviousDevice = DefaultConnectionHelper.GetPreferredPreviousDevice(identityOfDeviceToConnect, devices);
        // Nothing is done when no predecessor is found, or when the device already points at it.
        // Only the system tag is compared here, not the port.
        if (preferredPreviousDevice == null ||
          (identityOfDeviceToConnect.PreviousPort != null && 
          identityOfDeviceToConnect.PreviousPort.fdt_systemTag == preferredPreviousDevice.SystemTag))
        {
          continue;
        }

        // Detaches whichever device currently sits on the preferred port of the predecessor, so
        // the port can be given to this device.
        DefaultConnectionHelper.CheckAndResolvConnectionConflicts(devices, preferredPreviousDevice, identityOfDeviceToConnect.PreferredPreviousPort.port);
        identityOfDeviceToConnect.PreviousPort = new FDTEtherCATParameterSchema.PreviousPort
        {
          fdt_systemTag = preferredPreviousDevice.SystemTag,
          port = identityOfDeviceToConnect.PreferredPreviousPort.port
        };

        // The preferred tag is rewritten to the found device, so the next lookup matches by system
        // tag directly instead of by vendor and product.
        identityOfDeviceToConnect.PreferredPreviousPort.fdt_systemTag = preferredPreviousDevice.SystemTag;
        // Other slaves that share this device's bus address get "0", and those whose alias equals
        // it get alias 0.
        DefaultConnectionHelper.CheckAndResolvBusAddressOrAliasConflicts(devices, deviceToConnect.SystemTag, identityOfDeviceToConnect.fdt_busAddress);
      }
    }

    /// <summary>
    /// Walks the definitions in order. For each definition's device it tries the listed sources in
    /// order, and the first acceptable source wins. A source used once is not offered to a later
    /// definition. Returns true if any PreviousPort or disconnectable flag was changed.
    /// </summary>
    private static bool AssignDefaultPreferredPreviousPorts(IEnvironment wovEnvironment, ICollection<EtherCatDevice> devices, ICollection<EtherCatDeviceType> deviceTypes, IEnumerable<EtherCatPreferredConnection> preferredConnections)
    {
      bool dirty = false;

       // Save Identifier-to-Device "dictionary": Key is an artificial composition of DeviceType and Index ("TypeAndIndex"),
       // each item being a different device (physically and therefore with different Serial-Numbers).
       // The "TypeAndIndex" itself is necessary since frequently exists more than one instance of the same device type
       // (given by ProductCode V VendorID tuple)
      IDictionary<DeviceTypeIdentifier, EtherCatDevice> identifier2Device = GetDeviceIdentifiersHash(devices, deviceTypes);

      // Entries look like "Coupler=2". They are compared verbatim against source conditions in
      // ConditionsFulfilled.
      List<string> typeCounters = CountDeviceTypes(devices, deviceTypes);

      HashSet<EtherCatPreferredSource> alreadyHandledSources = new HashSet<EtherCatPreferredSource>();
      List<EtherCatPreferredConnection> alreadyHandledDefinitions = new List<EtherCatPreferredConnection>();

      foreach (EtherCatPreferredConnection definition in preferredConnections)
      {
        // A definition is recorded only after it passes the checks below. A duplicate Type and
        // Index is therefore still tried if the earlier copy was skipped.
        if (alreadyHandledDefinitions.Any(x => x.Type == definition.Type && x.Index == definition.Index))
        {
          continue;
        }

        // The index counts devices of one type in list order. With two couplers, only indices 0
        // and 1 resolve, and index 2 is skipped.
        if (!identifier2Device.TryGetValue(new DeviceTypeIdentifier(definition.Type, definition.Index), out EtherCatDevice deviceToConnect))
        {
          continue;
        }

        FDTEtherCATParameterSchema.EtherCATDeviceIdentity identityOfDeviceToConnect = deviceToConnect.GetEtherCatDeviceIdentity();
        // Skipped when the device already sits on its preferred port, or when the definition does
        // not apply to the current environment.
        if (identityOfDeviceToConnect.PreferredConnectionAlreadyExists() || !definition.PreferredEnvironment.IsExecutableOn(wovEnvironment))
        {
          continue;
        }

        alreadyHandledDefinitions.Add(definition);
        foreach (EtherCatPreferredSource source in definition.PreferredSources)
        {
          if (alreadyHandledSources.Contains(source) || !source.PreferredEnvironment.IsExecutableOn(wovEnvironment))
          {
            continue;
          }

          if (!identifier2Device.TryGetValue(new DeviceTypeIdentifier(source.Type, source.Index), out EtherCatDevice sourceDevice))
          {
            continue;
          }

          // The device currently behind the source's port, if any. It may be the device being
          // connected.
          EtherCatDevice alreadyConnected = DefaultConnectionHelper.GetConnectedDevice(devices, sourceDevice, source.Port);

          if (alreadyConnected != null && alreadyConnected.GetEtherCatDeviceIdentity().PreferredConnectionAlreadyExists())
          {
            // the device at the given port already holds its preferred connection, so the source is marked as handled
            alreadyHandledSources.Add(source);
            continue;
          }

          var connectionConditionHandler = new ConnectionConditionHandler(source.Condition);

          // The type counts were computed once before the loop, so they do not change as
          // connections are reassigned.
          if (!connectionConditionHandler.ConditionsFulfilled(typeCounters, alreadyConnected, deviceToConnect, identityOfDeviceToConnect.PreviousPort))
          {
            continue;
          }

          // The displaced device loses its previous port and becomes unconnected.
          if (alreadyConnected != null && alreadyConnected != deviceToConnect)
          {
            alreadyConnected.GetEtherCatDeviceIdentity().PreviousPort = null;
          }

          // Connection data is written only when something differs, so dirty stays false when the
          // source already matches.
          if (identityOfDeviceToConnect.PreviousPort == null || identityOfDeviceToConnect.PreviousPort.fdt_systemTag != sourceDevice.SystemTag
          || identityOfDeviceToConnect.PreviousPort.port != source.Port || identityOfDeviceToConnect.disconnectable != source.Disconnectable)
          {
            identityOfDeviceToConnect.PreviousPort = new FDTEtherCATParameterSchema.PreviousPort { fdt_systemTag = sourceDevice.SystemTag, port = source.Port };
            identityOfDeviceToConnect.disconnectable = source.Disconnectable;
            if (identityOfDeviceToConnect.disconnectable && !string.IsNullOrEmpty(source.Alias))
            {
              // The alias is applied only to disconnectable devices. ushort.Parse throws on
              // non-numeric text or on values above 65535.
              identityOfDeviceToConnect.alias = ushort.Parse(source.Alias);
            }
            dirty = true;
          }

          alreadyHandledSources.Add(source);
          // Once a source has been accepted, the remaining sources of this definition are not
          // tried.
          break;
        }
      }

      return dirty;
    }

    /// <summary>
    /// Masters never count as unconnected. A slave counts as unconnected when it has no previous
    /// port, or when its previous port names a system tag that is not in the given set.
    /// </summary>
    private static bool IsUnconnected(EtherCatDevice device, ICollection<string> existingDeviceTags)
    {
      if (device.IsMaster)
      {
        return false;
      }

      FDTEtherCATParameterSchema.PreviousPort previousPort = device.Parameters.GetEtherCatParameters().EtherCATDeviceIdentity.PreviousPort;

      if (previousPort == null)
      {
        return true;
      }

      return !existingDeviceTags.Contains(previousPort.fdt_systemTag);
    }

    /// <summary>
    /// A dictionary key that pairs a device type name with an index and compares by value. Two
    /// instances with equal Type and Index find the same entry.
    /// </summary>
    private class DeviceTypeIdentifier : IEquatable<DeviceTypeIdentifier>
    {
        public DeviceTypeIdentifier(string type, uint index)
        {
            Type = type;
            Index = index;
        }

        private string Type { get; set; }

        private uint Index { get; set; }

        public bool Equals(DeviceTypeIdentifier other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The static object.Equals calls string equality, so names compare case-sensitively,
            // and two null names count as equal.
            return Equals(other.Type, this.Type) && other.Index == this.Index;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj.GetType() != typeof(DeviceTypeIdentifier))
            {
                return false;
            }
            return this.Equals((DeviceTypeIdentifier)obj);
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR. A null Type contributes 0, so (null, 3)
            // hashes to 3.
            return (this.Type != null ? this.Type.GetHashCode() : 0) * 397 ^ (int)this.Index;
        }

        public override string ToString()
        {
            return $"Type: {this.Type}, Index: {this.Index}";
        }

        public static bool operator ==(DeviceTypeIdentifier left, DeviceTypeIdentifier right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(DeviceTypeIdentifier left, DeviceTypeIdentifier right)
        {
            return !Equals(left, right);
        }
    }

    /// <summary>
    /// Indices are assigned in list order per type name. Three couplers become (Coupler,0),
    /// (Coupler,1) and (Coupler,2), so reordering the list changes which device a definition
    /// reaches.
    /// </summary>
    private static IDictionary<DeviceTypeIdentifier, EtherCatDevice> GetDeviceIdentifiersHash(ICollection<EtherCatDevice> devices, ICollection<EtherCatDeviceType> deviceTypes)
    {
      var dict = new Dictionary<DeviceTypeIdentifier, EtherCatDevice>(devices.Count);
      // The approach within this method ensures that each added DeviceType.Type / Type-Index Combination can be associated with exactly one Device at anytime.

      foreach (var device in devices)
      {
        // Devices without a DTM device type, or whose vendor and product match no configured type,
        // get no identifier. They are filtered the same way as in CountDeviceTypes, so a type
        // counted n times has indices 0 to n-1.
        if (device.Parameters.fdt_DtmDeviceType == null)
        {
          continue;
        }

        var identifier = new VendorProductKey(device.Parameters.fdt_DtmDeviceType.manufacturerId, device.Parameters.fdt_DtmDeviceType.deviceTypeId);
        var type = GetDeviceType(identifier, deviceTypes);
        if (string.IsNullOrEmpty(type))
        {
          continue;
        }

        uint index = 0;
        while (dict.ContainsKey(new DeviceTypeIdentifier(type, index)))
        {
          index++;
        }

        dict.Add(new DeviceTypeIdentifier(type, index), device);
      }

      return dict;
    }

    /// <summary>
    /// Produces one "Name=count" string per type found, for example "Coupler=2" and "Drive=1".
    /// Devices are filtered as in GetDeviceIdentifiersHash.
    /// </summary>
    private static List<string> CountDeviceTypes(IEnumerable<EtherCatDevice> devices, ICollection<EtherCatDeviceType> deviceTypes)
    {
      Dictionary<string, int> deviceTypeCounter = new Dictionary<string, int>(deviceTypes.Count);

      foreach (EtherCatDevice device in devices)
      {
        if (device.Parameters.fdt_DtmDeviceType == null)
        {
          continue;
        }

        var identifier = new VendorProductKey(device.Parameters.fdt_DtmDeviceType.manufacturerId, device.Parameters.fdt_DtmDeviceType.deviceTypeId);
        string deviceType = GetDeviceType(identifier, deviceTypes);

        if (string.IsNullOrEmpty(deviceType))
        {
          continue;
        }

        if (deviceTypeCounter.ContainsKey(deviceType))
        {
          deviceTypeCounter[deviceType] += 1;
        }
        else
        {
          deviceTypeCounter.Add(deviceType, 1);
        }
      }

      List<string> counters = new List<string>();
      foreach (KeyValuePair<string, int> count in deviceTypeCounter)
      {
        counters.Add(count.Key + "=" + count.Value);
      }

      return counters;
    }

    /// <summary>
    /// The first configured type whose keys contain the vendor and product pair wins. Returns null
    /// when none matches.
    /// </summary>
    private static string GetDeviceType(VendorProductKey key, IEnumerable<EtherCatDeviceType> deviceTypes)
    {
      foreach (var type in deviceTypes)
      {
        if (type.DeviceKeys.Contains(key))
        {
          return type.Name;
        }
      }

      return null;
    }

    /// <summary>
    /// Duplicate system tags collapse into one entry.
    /// </summary>
    private static HashSet<string> GetDeviceSystemTagHash(IEnumerable<EtherCatDevice> devices)
    {
      var systemTags = new HashSet<string>();
      foreach (var device in devices)
      {
        systemTags.Add(device.SystemTag);
      }

      return systemTags;
    }
  }
}
