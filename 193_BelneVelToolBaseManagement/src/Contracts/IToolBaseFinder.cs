using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.ToolBaseManagement.FileHandling.IntermediateModel;

namespace BelneVel.ToolBaseManagement.Contracts
{
  /// <summary>
  /// Finds all bases and tools in the project's model.
  /// </summary>
  public interface IToolBaseFinder
  {
    /// <summary>
    /// Gets all bases that are assigned to the specified controller.
    /// </summary>
    /// <param name="controller">The controller.</param>
    /// <returns>Assigned bases.</returns>
    IList<Base> GetAllBases(IDeviceController controller);

    /// <summary>
    /// Gets all tools that are assigned to the specified controller.
    /// </summary>
    /// <param name="controller">The controller.</param>
    /// <returns>Assigned tools.</returns>
    IList<Tool> GetAllTools(IDeviceController controller);
  }
}
