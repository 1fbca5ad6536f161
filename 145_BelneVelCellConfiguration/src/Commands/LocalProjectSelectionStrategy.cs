/*
 * Project selection strategy that ignores the device info and always returns a new, empty
 * ProjectInfo, so callers checking for null always continue.
 */
using BelneVel.CellConfiguration.Contracts;
using BelneVel.CellConfiguration.Properties;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.OnlineServicesFacade;

namespace BelneVel.CellConfiguration.Commands
{
  public class LocalProjectSelectionStrategy : IProjectInfoSelectionStrategy
  {
    public ProjectInfo Select( DeviceInfo deviceInfo )
    {
      return new ProjectInfo();
    }
  }
}
