/*
 * Keeps one ToolBaseData snapshot per controller, creating an empty one on first access through
 * the indexer.
 */
using System.Collections.Generic;

using BelneVel.Atoms.Device;

namespace BelneVel.ToolBaseManagement
{
  public class OriginalToolBaseData
  {
    private readonly Dictionary<IDeviceController, ToolBaseData> originalData = new Dictionary<IDeviceController, ToolBaseData>();

    public ToolBaseData this[IDeviceController controller]
    {
      get
      {
        // Reading the indexer inserts an empty ToolBaseData for an unknown controller, so Contains
        // returns true afterwards. Check Contains before indexing to avoid this.
        if (!this.originalData.TryGetValue(controller, out ToolBaseData toolBaseData))
        {
          toolBaseData = new ToolBaseData();
          this.originalData[controller] = toolBaseData;
        }
        return toolBaseData;
      }
    }

    public void Clear() => this.originalData.Clear();

    public void Remove(IDeviceController controller) => this.originalData.Remove(controller);

    public bool Contains(IDeviceController controller) => this.originalData.ContainsKey(controller);
  }
}
