using System;
using System.Collections.Concurrent;
using TelveVo.Create3D;
using Action = Antlr.Runtime.Misc.Action;

namespace LanviTix.ProgrammingCore.Statements
{
  /// <summary>
  /// Static tracker of layout state; subscribes once, on first use, to application layout events.
  /// </summary>
  internal static class ApplicationEvents
  {
    /// <summary>
    /// Callbacks queued with OnLoaded wait here until the next layout loaded event or
    /// ForceLoadedEvent, and each runs once.
    /// </summary>
    private static readonly ConcurrentQueue<Action> LoadedCallbacks = new ConcurrentQueue<Action>();
    /// <summary>
    /// Null when the container cannot resolve an application, for example when no IoC container is
    /// set up; then no events are subscribed and the flags change only through ForceLoadedEvent.
    /// </summary>
    private static readonly IApplication Application = GetApplication();

    static ApplicationEvents()
    {
      if (Application == null)
        return;

      Application.LayoutLoading += OnApplicationLayoutLoading;
      Application.LayoutLoaded += OnApplicationLayoutLoaded;
      Application.LayoutSaving += OnApplicationLayoutSaving;
      Application.LayoutSaved += OnApplicationLayoutSaved;
      Application.LayoutClosed += OnApplicationLayoutClosed;
    }

        /// <summary>
    /// Gets a value indicating whether the layout is currently being closed.
    /// </summary>
    /// <value>
    ///   <c>true</c> if the layout is currently being closed; otherwise, <c>false</c>.
    /// </value>
    public static bool IsClosingLayout => Application?.IsClosingLayout ?? false;

    /// <summary>
    /// Gets a value indicating whether the layout is currently being loaded.
    /// </summary>
    /// <value>
    /// <c>true</c> if the layout is currently being loaded; otherwise, <c>false</c>.
    /// </value>
    public static bool IsLoadingLayout { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the layout is currently being saved.
    /// </summary>
    /// <value>
    /// <c>true</c> if the layout is currently being saved; otherwise, <c>false</c>.
    /// </value>
    public static bool IsSavingLayout { get; private set; }

    public static void OnLoaded(Action callback)
    {
      if (callback == null)
      {
        throw new ArgumentNullException(nameof(callback));
      }

      LoadedCallbacks.Enqueue(callback);
    }

    /// <summary>
    /// Runs pending callbacks without a real loaded event, e.g. when no application is available to
    /// raise one.
    /// </summary>
    public static void ForceLoadedEvent()
    {
      IsLoadingLayout = false;
      IsSavingLayout = false;
      NotifyCallbacks(LoadedCallbacks);
    }

    private static IApplication GetApplication()
    {
      try
      {
        // Any resolution failure is swallowed so the static initializer cannot throw a
        // TypeInitializationException.
        return Caliburn.Micro.IoC.Get<IApplication>();
      }
      catch (Exception)
      {
        return null;
      }
    }

    private static void OnApplicationLayoutClosed(object sender, LayoutClosedEventArgs e)
    {
      IsLoadingLayout = false;
      IsSavingLayout = false;
    }

    private static void OnApplicationLayoutSaved(object sender, LayoutSavedEventArgs e)
    {
      IsLoadingLayout = false;
      IsSavingLayout = false;
    }

    private static void OnApplicationLayoutSaving(object sender, LayoutSavingEventArgs e)
    {
      IsLoadingLayout = false;
      IsSavingLayout = true;
    }

    private static void OnApplicationLayoutLoading(object sender, LayoutLoadingEventArgs e)
    {
      IsLoadingLayout = true;
      IsSavingLayout = false;
    }

    private static void OnApplicationLayoutLoaded(object sender, LayoutLoadedEventArgs e)
    {
      IsLoadingLayout = false;
      IsSavingLayout = false;
      NotifyCallbacks(LoadedCallbacks);
    }

    private static void NotifyCallbacks(ConcurrentQueue<Action> concurrentQueue)
    {
      // Each callback is dequeued before it runs, so a throwing callback is lost and the rest stay
      // queued; callbacks added while draining run in the same pass.
      while (concurrentQueue.TryDequeue(out var notifyCallback))
      {
        notifyCallback();
      }
    }
  }
}
