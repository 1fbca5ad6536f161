/*
 * Panel command that acts as a checkbox tool whose checked state can be set from outside.
 */
using TelveVo.UX.Shared;

namespace LanviTix.StoppingDistance.Commands
{
  public interface ILandaliaStopPanelCommand : IActionItem, ICheckBoxToolCommand
  {
    void UpdateIsChecked(bool isCheckedValue);
  }
}
