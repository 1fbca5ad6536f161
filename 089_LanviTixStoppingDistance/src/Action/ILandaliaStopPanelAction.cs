using TelveVo.UX.Shared;

namespace LanviTix.StoppingDistance.Action
{
  /// <summary>
  /// The command panel action of the stopping distance panel.
  /// </summary>
  public interface ILandaliaStopPanelAction : ICommandPanelAction
  {
  }
}
