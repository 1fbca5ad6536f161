using System.Collections.ObjectModel;

namespace BelneVel.Common.ApplicationServices.UserkeyBar {
  /// <summary>
  /// Called or handled byt the virtual keys provider to link the virtual key bar onto key events.
  /// </summary>
  public interface IUserkeyBarObserver {
    void AddKeyBarToObservation(IUserkeyBar keyBar);

    void RemoveKeyBarFromObservation(IUserkeyBar keyBar);

    void Attach();

    void Detach();

    /// <summary>
    /// ObservableCollection, so bindings are notified when its contents change.
    /// </summary>
    ObservableCollection<IUserkeyBar> ObservedUserkeyBars { get; }
    void RefreshAll();
    void Refresh(IUserkeyBar keyBar);
  }
}
