/*
 * Declares the two merge steps: building comparison rows from a source and a target controller,
 * then copying the selected rows' texts onto the target.
 */
using BelneVel.Atoms.Device;
using BelneVel.SymbolTable.Merge;
using System.Collections.Generic;

namespace BelneVel.SymbolTable.Interfaces
{
  public interface ISymbolTableMergeManager
  {
    void CopySelectedResourcesToTarget(IEnumerable<ResourcesViewModel> resourcesViewModels);

    IList<ResourcesViewModel> CreateResourcesViewModels(IDeviceController sourceController, IDeviceController targetController);
  }
}
