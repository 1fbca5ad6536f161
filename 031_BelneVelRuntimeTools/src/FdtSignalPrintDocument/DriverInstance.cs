/*
 * Groups field bus signals into one entry per driver and instance pair. Pairs keep the order in
 * which they are first seen, and each pair's signals are sorted by bit offset.
 */
namespace BelneVel.RuntimeTools.FdtSignalPrintDocument
{
  using System.Collections.Generic;

  public class DriverInstance
  {
    internal string Driver { get; set; }
    internal string Instance { get; set; }
    internal List<FdtSignal> Signals { get; set; }

    /// <summary>
    /// Each signal goes through a linear search of the groups built so far, so the work grows with
    /// signals times groups. Within a group, signals keep their input order until the sort below
    /// runs.
    /// </summary>
    internal static List<DriverInstance> Create(IEnumerable<FdtSignal> signals)
    {
      List<DriverInstance> result = new List<DriverInstance>();
      foreach (var signal in signals)
      {
        var di = GetDriverInstance(result, signal.Driver, signal.Instance);
        di.Signals.Add(signal);
      }
      foreach (var i in result)
        i.Signals.Sort((x, y) => x.BitOffset.CompareTo(y.BitOffset));
      return result;
    }

    private static DriverInstance GetDriverInstance(List<DriverInstance> list, string driver, string instance)
    {
      foreach (var i in list)
      {
        // Plain string equality, so names that differ only in case form separate groups.
        if (i.Driver == driver && i.Instance == instance)
          return i;
      }
      var result = new DriverInstance { Driver = driver, Instance = instance, Signals = new List<FdtSignal>() };
      list.Add(result);
      return result;
    }

    /// <summary>
    /// Orders by driver, then by instance, using culture-sensitive string comparison. A null Driver
    /// or Instance on x throws.
    /// </summary>
    public int Compare(DriverInstance x, DriverInstance y)
    {
      int compareValue = x.Driver.CompareTo(y.Driver);
      if (compareValue != 0)
        return compareValue;
      return x.Instance.CompareTo(y.Instance);
    }
  }
}
