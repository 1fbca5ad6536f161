using System.Collections.Generic;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Interfaces.OptionHandling
{
  /// <summary>
  /// Filters and returns the external file of option which the existing external file path matches the file to remove path. If nothing found the null is returned.
  /// To filter not found external files of the external files in a ControllerOption (RobotRuntime, Technology) the external files in "R1", "Steu" and "R1HOME", where files already gets deleted and moved to a new location, are taken in mind. So the filter matches these external file file paths.
  /// </summary>
  public interface IOptionExternalFileToRemoveFilter
  {
    /// <summary>
    /// Returns null if no option file matches. The moved R1 files are taken into account when paths
    /// are matched.
    /// </summary>
    IExternalFile GetOptionExternalFileToRemove(string filePathToRemove, IList<IExternalFile> movedExternalFilesInR1, IEnumerable<IExternalFile> optionExternalFiles);
  }
}
