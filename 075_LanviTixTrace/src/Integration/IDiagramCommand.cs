using TelveVo.UX.Shared;

namespace LanviTix.Trace.Integration {
  /// <summary>
  /// Interface for showing/hiding the trace diagram dockable. (View)
  /// </summary>
  public interface IDiagramCommand : ICheckBoxToolCommand {
    /// <summary>
    /// Sets the checked state of the command to match whether the pane is shown.
    /// </summary>
    void UpdateIsChecked(bool isChecked);
  }
}
