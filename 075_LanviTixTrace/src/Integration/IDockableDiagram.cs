using Caliburn.Micro;
using TelveVo.UX.Shared;

namespace LanviTix.Trace.Integration {
  /// <summary>
  /// Interface is used by the ribbon UI to show the trace diagram dockable diagram.
  /// </summary>
  public interface IDockableDiagram : IDockableScreen, INotifyPropertyChangedEx {
    /// <summary>
    /// The command whose checked state reflects this pane's visibility.
    /// </summary>
    IDiagramCommand Command { get; set; }
    bool IsEnabled { get; set; }
  }
}
