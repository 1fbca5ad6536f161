/*
 * Picks the ProjectInfo for a device; the update commands abort when Select returns null.
 */
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using Device = BelneVel.Atoms.Device;

namespace BelneVel.CellConfiguration.Contracts
{
  public interface IProjectInfoSelectionStrategy
  {
    ProjectInfo Select( DeviceInfo deviceInfo );
  }
}
