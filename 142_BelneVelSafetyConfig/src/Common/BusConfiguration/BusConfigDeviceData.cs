/*
 * Plain data holder for one bus device: its identity numbers, name, address, type, and read-only
 * lists of input and output buffers. The buffer lists can only be assigned inside this assembly,
 * as BusConfigReader does. ToString reports the buffer counts rather than their contents, or
 * "null" when a list is unset.
 */
namespace BelneVel.SafetyConfig.Common.BusConfiguration
{
  using System;
  using System.Collections.ObjectModel;
  using System.Globalization;


  public class BusConfigDeviceData
  {
    public uint AutoIncAddr { get; set; }

    public Guid DevGuid { get; set; }

    public ReadOnlyCollection<BusDeviceBufferData> Input { get; internal set; }

    public string Name { get; set; }

    public ReadOnlyCollection<BusDeviceBufferData> Output { get; internal set; }

    public uint ProductId { get; set; }

    public uint Revision { get; set; }

    /// <summary>
    /// Stays 0 unless set; BusConfigReader sets it only for the PROFIsafe device, from
    /// GetProfiSafeModeFlag.
    /// </summary>
    public uint Type { get; set; }

    public uint VendorId { get; set; }

    public override string ToString()
    {
      return String.Format(
        "Name: {0}, VendorId: {1}, ProductId: {2}, Revision: {3}, DevGuid: {4}, AutoIncAddr: {5}, Input: {6}, Output: {7}",
        Name,
        VendorId,
        ProductId,
        Revision,
        DevGuid,
        AutoIncAddr,
        Input != null ? Input.Count.ToString(CultureInfo.InvariantCulture) : "null",
        Output != null ? Output.Count.ToString(CultureInfo.InvariantCulture) : "null");
    }
  }
}
