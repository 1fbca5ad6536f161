/*
 * Groups safety devices of one type under a bus name, a shared memory name and a bus driver id.
 * The name and shared memory name are fixed at construction, while the driver id stays settable
 * and is 0 unless given. Devices returns the same mutable collection on every call, so callers
 * fill the bus by adding to it directly.
 */
namespace BelneVel.SafetyConfig.Common.BusConfiguration
{
  using System.Collections.Generic;
  using System.Collections.ObjectModel;


  public class FieldBus<T> where T : SafetyDevice
  {
    #region fields (compound objects)

    private readonly Collection<T> deviceList;
    #endregion

    #region fields (primitive or immutable)

    private readonly string name;

    private readonly string sharedMemoryName;
    #endregion

    #region construction

    internal FieldBus(string name, string sharedMemoryName)
    {
      this.name = name;
      this.sharedMemoryName = sharedMemoryName;

      // The collection is created once here and is never replaced, so every reference obtained
      // from Devices sees the same contents.
      this.deviceList = new Collection<T>(new List<T>());
    }

    internal FieldBus(string name, string sharedMemoryName, uint busDriverId)
      : this(name, sharedMemoryName)
    {
      BusDriverId = busDriverId;
    }
    #endregion

    #region properties (compound objects)

    public uint BusDriverId { get; set; }

    public Collection<T> Devices
    {
      get { return this.deviceList; }
    }
    #endregion

    #region properties (primitive or immutable)

    public string Name
    {
      get { return this.name; }
    }

    public string SharedMemoryName
    {
      get { return this.sharedMemoryName; }
    }
    #endregion

    public override string ToString()
    {
      // Reports only the device count, not the devices themselves.
      return string.Format("Name: {0}, SharedMemoryName: {1}, BusDriverId: {2}, DeviceList: {3}", this.name, this.sharedMemoryName, BusDriverId, this.deviceList == null ? "null" : this.deviceList.Count.ToString());
    }
  }
}
