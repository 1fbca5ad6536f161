/*
 * Dockable screen contract for the stop panel, exposing its command and a flag for whether it is
 * enabled.
 */
using Caliburn.Micro;
using LanviTix.StoppingDistance.Commands;
using TelveVo.UX.Shared;

namespace LanviTix.StoppingDistance.ViewModels
{
  public interface ILandaliaStopPanelViewModel : IDockableScreen
  {
    ILandaliaStopPanelCommand Command { get; set; }

    bool IsEnabled { get; set; }

  }
}
