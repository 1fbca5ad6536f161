/*
 * Groups field bus signals by driver, instance and device, and sorts each group's signals by name.
 * Create builds the groups in the order their triples first appear and does not sort the groups
 * themselves. Compare supplies a driver, then instance, then device ordering that a caller can
 * pass to a sort.
 */
namespace BelneVel.RuntimeTools.FdtSignalPrintDocument
{
  using System.Collections.Generic;

  /// <summary>
  /// One device belonging to a DriverInstance.
  /// </summary>
  internal class DriverInstanceDevice : IComparer<DriverInstanceDevice>
  {
    internal string Driver { get; set; }
    internal string Instance { get; set; }
    internal string Device { get; set; }
    internal List<FdtSignal> Signals { get; set; }

    internal static List<DriverInstanceDevice> Create(IEnumerable<FdtSignal> signals)
    {
      List<DriverInstanceDevice> result = new List<DriverInstanceDevice>();
      foreach (var signal in signals)
      {
        // Finds the group for this signal's triple, or appends a new empty group for it, then adds
        // the signal to that group.
        var di = GetDriverInstance(result, signal.Driver, signal.Instance, signal.DeviceName);
        di.Signals.Add(signal);
      }
      foreach (var i in result)
        i.Signals.Sort((x, y) => x.Name.CompareTo(y.Name));
      return result;
    }

    private static DriverInstanceDevice GetDriverInstance(List<DriverInstanceDevice> list, string driver, string instance, string device)
    {
      foreach (var i in list)
      {
        // All three strings must match exactly; a null name only matches another null.
        if (i.Driver == driver && i.Instance == instance && i.Device == device)
          return i;
      }
      var result = new DriverInstanceDevice { Driver = driver, Instance = instance, Device = device, Signals = new List<FdtSignal>() };
      list.Add(result);
      return result;
    }

    /// <summary>
    /// Later keys are checked only when earlier keys tie. For example, drivers "A" and "A" with
    /// instances "1" and "2" give a negative result without looking at the devices.
    /// </summary>
    public int Compare(DriverInstanceDevice x, DriverInstanceDevice y)
    {
      int compareValue = x.Driver.CompareTo(y.Driver);
      if (compareValue != 0)
        return compareValue;
      compareValue = x.Instance.CompareTo(y.Instance);
      if (compareValue != 0)
        return compareValue;
      return x.Device.CompareTo(y.Device);
    }
  }
}
