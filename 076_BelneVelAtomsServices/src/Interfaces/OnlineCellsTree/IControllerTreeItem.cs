/*
 * An online tree item that exposes a FullDeviceInfo.
 */
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.AtomsServices.Interfaces.OnlineCellsTree
{
  public interface IControllerTreeItem : IOnlineTreeItem
  {
    FullDeviceInfo DeviceInfo { get; }
  }
}
