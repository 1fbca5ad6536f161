/*
 * Command view model that can be told its options have changed.
 */
using Caliburn.Micro;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Common.Path.ViewModels
{
  public interface IPathRayTeachViewModel : ICommandViewModel
  {
    void NotifyOptionsChanged();
  }
}
