/*
 * Groups tool, base and machine entries, each keyed by an int index. The constructor starts all
 * three as empty dictionaries.
 */
using System.Collections.Generic;

namespace BelneVel.ToolBaseManagement
{
  public class ToolBaseData
  {
    public ToolBaseData()
    {
      this.Tools = new Dictionary<int, ToolBaseObject>();
      this.Bases = new Dictionary<int, ToolBaseObject>();
      this.Machines = new Dictionary<int, ToolBaseObject>();
    }

    public Dictionary<int, ToolBaseObject> Bases { get; set; }

    public Dictionary<int, ToolBaseObject> Tools { get; set; }

    public Dictionary<int, ToolBaseObject> Machines { get; set; }
  }
}
