using System;
using System.Windows;

namespace BelneVel.Common.ApplicationServices.Popups {
  /// <summary>
  /// Connects the input controls of a view to the popup manager; released when the view disconnects.
  /// </summary>
  public abstract class PopupAdapter : IDisposable {
    protected PopupAdapter(FrameworkElement view, IServiceProvider serviceProvider) {
      this.View = view ?? throw new ArgumentNullException(nameof(view));
      this.ServiceProvider = serviceProvider;
    }

    /// <summary>The view whose input controls get popups.</summary>
    public FrameworkElement View { get; }

    protected IServiceProvider ServiceProvider { get; }

    /// <summary>The popup manager of the application (null when the application has none).</summary>
    public IPopupManager PopupManager => ServiceProvider?.GetService(typeof(IPopupManager)) as IPopupManager;

    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing) {
    }
  }
}
