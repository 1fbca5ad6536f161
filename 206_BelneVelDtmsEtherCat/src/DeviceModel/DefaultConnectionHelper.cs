/*
 * Shared helpers over the device list. They find the device sitting on a given port of a source,
 * free that port, reset clashing bus addresses and aliases, locate a preferred predecessor, and
 * test whether a preferred connection is in place. VendorProductKey pairs a vendor id with a
 * product code and compares by value. It is the key used to map devices to configured device
 * types.
 */
namespace BelneVel.Dtms.EtherCat.DeviceModel
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using BelneVel.Dtms.Common.Xml;

  internal static class DefaultConnectionHelper
  {
    /// <summary>
    /// The occupant loses both its previous port and its preferred previous port, so the
    /// preferred-port restore does not route it back to this port. A free port leaves everything
    /// unchanged.
    /// </summary>
    internal static void CheckAndResolvConnectionConflicts(IList<EtherCatDevice> devices, EtherCatDevice sourceDevice, FDTEtherCATParameterSchema.port port)
    {
      EtherCatDevice connectedDevice = GetConnectedDevice(devices, sourceDevice, port);
      if (connectedDevice != null)
      {
        FDTEtherCATParameterSchema.EtherCATDeviceIdentity parameters = connectedDevice.GetEtherCatDeviceIdentity();
        if (parameters != null)
        {
          // remove the device from the connection to the given port
          parameters.PreviousPort = null;
          parameters.PreferredPreviousPort = null;
        }
      }
    }

    /// <summary>
    /// Masters and the device with the given system tag are excluded. An alias is compared by its
    /// decimal text, so bus address "1001" resets alias 1001 to 0.
    /// </summary>
    internal static void CheckAndResolvBusAddressOrAliasConflicts(IList<EtherCatDevice> devices, string systemTag, string busAddress)
    {
      List<FDTEtherCATParameterSchema.EtherCATDeviceIdentity> parametersOfOtherDevices = devices.Where(d => !d.IsMaster && d.SystemTag != systemTag).Select(d => d.GetEtherCatDeviceIdentity()).ToList();

      parametersOfOtherDevices.Where(i => i.fdt_busAddress == busAddress).ToList().ForEach(x => { x.fdt_busAddress = "0"; });
      parametersOfOtherDevices.Where(i => i.alias.ToString() == busAddress).ToList().ForEach(x => { x.alias = 0; });
    }

    /// <summary>
    /// Returns the first slave whose PreviousPort names the source's system tag and the given port,
    /// or null if none does.
    /// </summary>
    internal static EtherCatDevice GetConnectedDevice(IEnumerable<EtherCatDevice> devices, EtherCatDevice source, FDTEtherCATParameterSchema.port port)
    {
      foreach (var device in devices)
      {
        if (device.IsMaster)
        {
          continue;
        }

        var previousPort = device.Parameters.GetEtherCatParameters().EtherCATDeviceIdentity.PreviousPort;
        if (previousPort != null && previousPort.fdt_systemTag == source.SystemTag && previousPort.port == port)
        {
          return device;
        }
      }

      return null;
    }

    /// <summary>
    /// A device whose system tag equals the preferred tag wins outright. Otherwise, among devices
    /// with the same vendor and product, one whose bus address matches is returned at once; a
    /// master's bus address is taken as empty. Failing that, the first such device whose port is
    /// still free is used. Returns null if there is no candidate.
    /// </summary>
    internal static EtherCatDevice GetPreferredPreviousDevice(FDTEtherCATParameterSchema.EtherCATDeviceIdentity identityOfDeviceToConnect, IList<EtherCatDevice> devices)
    {
      EtherCatDevice predecessor = devices.FirstOrDefault(d => d.SystemTag == identityOfDeviceToConnect.PreferredPreviousPort.fdt_systemTag);

      if (predecessor == null)
      {
        var vendorId = identityOfDeviceToConnect.PreferredPreviousPort.vendorId;
        var productCode = identityOfDeviceToConnect.PreferredPreviousPort.productCode;

        foreach (EtherCatDevice device in devices.Where(d => d.Parameters.fdt_DtmDeviceType.manufacturerId == vendorId && 
          d.Parameters.fdt_DtmDeviceType.deviceTypeId == productCode))
        {
          var busAddresss = device.IsMaster ? "" : device.GetEtherCatDeviceIdentity().fdt_busAddress;
          if (identityOfDeviceToConnect.PreferredPreviousPort.busAddress == busAddresss)
          {
            return device;
          }
          else if (predecessor == null && GetConnectedDevice(devices, device, identityOfDeviceToConnect.PreferredPreviousPort.port) == null)
          {
            predecessor = device;
          }
        }
      }

      return predecessor;
    }

    /// <summary>
    /// Returns false for a null identity. Otherwise both ports must exist and agree on system tag
    /// and port.
    /// </summary>
    internal static bool PreferredConnectionAlreadyExists(this FDTEtherCATParameterSchema.EtherCATDeviceIdentity identity)
    {
      if (identity == null)
      {
        return false;
      }

      return identity.PreviousPort != null && 
        identity.PreferredPreviousPort != null && 
        identity.PreviousPort.fdt_systemTag == identity.PreferredPreviousPort.fdt_systemTag &&
        identity.PreviousPort.port == identity.PreferredPreviousPort.port;
    }
  }

public class VendorProductKey : IEquatable<VendorProductKey>
{
    public VendorProductKey()
    {
    }

    public VendorProductKey(uint vendorId, uint productCode)
    {
      VendorId = vendorId;
      ProductCode = productCode;
    }

    public uint VendorId { get; set; }

    public uint ProductCode { get; set; }

    public bool Equals(VendorProductKey other)
    {
      if (other is null)
      {
        return false;
      }
      if (ReferenceEquals(this, other))
      {
        return true;
      }

      return other.VendorId == this.VendorId && other.ProductCode == this.ProductCode;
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
      // The exact type is required, so an instance of a derived class never equals a
      // VendorProductKey.
      if (obj.GetType() != typeof(VendorProductKey))
      {
        return false;
      }
      return this.Equals((VendorProductKey)obj);
    }

    public override int GetHashCode()
    {
      // The vendor hash is multiplied by 397 and then XORed with the product hash.
      return this.VendorId.GetHashCode() * 397 ^ this.ProductCode.GetHashCode();
    }

    public override string ToString()
    {
      return $"VendorId: {this.VendorId}, ProductCode: {this.ProductCode}";
    }

    public static bool operator ==(VendorProductKey left, VendorProductKey right)
    {
      return Equals(left, right);
    }

    public static bool operator !=(VendorProductKey left, VendorProductKey right)
    {
      return !Equals(left, right);
    }
  }
}
