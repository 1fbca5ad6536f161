/*
 * Holds relative icon paths used by node classes, built once in the static constructor. Most paths
 * sit under the FieldBus folder; BehaviorIcon and ClosedFolderIcon point to other folders and are
 * joined with the platform separator by concatenation, which gives the same form as Path.Combine.
 */
using System.IO;

namespace LanviTix.FieldBus.Icons
{
  internal static class IconNames
  {
    private static readonly string Dir;
    public static readonly string AnalogInput;
    public static readonly string AnalogOutput;
    public static readonly string BehaviorIcon;
    public static readonly string Bus;
    public static readonly string ClosedFolderIcon;
    public static readonly string DigitalInput;
    public static readonly string DigitalOutput;
    public static readonly string Group;
    public static readonly string Io;
    public static readonly string MultiConnection;
    public static readonly string Safe;
    public static readonly string SimSignal;
    public static readonly string Simulated;
    public static readonly string SingleConnection;
    public static readonly string Split;
    public static readonly string Sps;
    public static readonly string UnConnect;
    public static readonly string UnGroup;
    public static readonly string UnSplit;
    public static readonly string Variable;

    /// <summary>
    /// Runs once before the first use of any field, so all paths are set before they are read; Dir
    /// is assigned first because the other paths depend on it.
    /// </summary>
    static IconNames()
    {
      Dir = "FieldBus";
      AnalogInput = Path.Combine(Dir, "analogInput");
      AnalogOutput = Path.Combine(Dir, "analogOutput");
      // On Windows this becomes Modeling\TreeNode\Main\rBehavior, just as Bus becomes
      // FieldBus\bus.
      BehaviorIcon = "Modeling" + Path.DirectorySeparatorChar + "TreeNode" + Path.DirectorySeparatorChar + "Main" +
                     Path.DirectorySeparatorChar + "rBehavior";
      Bus = Path.Combine(Dir, "bus");
      ClosedFolderIcon = "Program" + Path.DirectorySeparatorChar + "ClosedFolder";
      DigitalInput = Path.Combine(Dir, "digitalInput");
      DigitalOutput = Path.Combine(Dir, "digitalOutput");
      Group = Path.Combine(Dir, "group");
      Io = Path.Combine(Dir, "io");
      MultiConnection = Path.Combine(Dir, "mapmulti");
      Safe = Path.Combine(Dir, "safe");
      SimSignal = Path.Combine(Dir, "simSignal");
      Simulated = Path.Combine(Dir, "simulatedSignal");
      SingleConnection = Path.Combine(Dir, "mapsingle");
      Split = Path.Combine(Dir, "split");
      Sps = Path.Combine(Dir, "sps");
      UnConnect = Path.Combine(Dir, "unmap");
      UnGroup = Path.Combine(Dir, "ungroup");
      UnSplit = Path.Combine(Dir, "unsplit");
      Variable = Path.Combine(Dir, "variable");
    }
  }
}
