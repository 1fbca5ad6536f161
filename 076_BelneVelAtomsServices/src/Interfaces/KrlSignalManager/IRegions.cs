/*
 * An enumerable set of IRegion in which one technology region can be added, tested, looked up or
 * removed for each IActiveDevice.
 */
using System.Collections.Generic;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Interfaces.KrlSignalManager
{
  public interface IRegions : IEnumerable<IRegion>
  {
    /// <summary>
    /// Takes the region name, the overlap flag and a file name for the new region.
    /// </summary>
    IRegion AddTechnologyRegion(IActiveDevice device, string name, bool signalsMayOverlapInRegion, string fileName);

    bool IsTechnologyRegionExisting(IActiveDevice device);

    void RemoveTechnologyRegion(IActiveDevice device);

    IRegion GetRegion(IActiveDevice device);
  }
}
