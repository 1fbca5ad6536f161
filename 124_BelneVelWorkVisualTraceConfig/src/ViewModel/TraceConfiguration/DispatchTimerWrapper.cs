using System;
using System.Windows.Threading;
using JetBrains.Annotations;


namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration
{
  /// <summary>
  /// <see cref="DispatcherTimer"/> use inside the viewmodel.
  /// </summary>
  public class DispatchTimerWrapper : IDispatcherTimerWrapper
  {
    private readonly DispatcherTimer updateTraceStateTimer;
    private Action tickAction;

    public DispatchTimerWrapper(TimeSpan interval)
    {
      // A DispatcherTimer ticks on the dispatcher of the thread that created it, so construct this
      // wrapper on the UI thread if tick actions touch bound properties.
      updateTraceStateTimer = new DispatcherTimer();
      updateTraceStateTimer.Tick += (obj, args) => Tick();
      updateTraceStateTimer.Interval = interval;
    }

    public bool IsEnabled
    {
      get { return updateTraceStateTimer.IsEnabled; }
    }

    public void RegisterTickFunc([NotNull]  Action action)
    {
      if (action == null)
      {
        throw new ArgumentNullException("action");
      }

      // Only one action is kept; registering again replaces the previous one.
      tickAction = action;
    }

    /// <summary>
    /// Start cyclic update.
    /// </summary>
    public void Start()
    {
      updateTraceStateTimer.Start();
    }

    /// <summary>
    /// Stop cyclic update.
    /// </summary>
    public void Stop()
    {
      updateTraceStateTimer.Stop();
    }

    /// <summary>
    /// Gets called every interval.
    /// </summary>
    public void Tick()
    {
      // Calling Tick directly runs the registered action at once, independent of the timer.
      tickAction.Invoke();
    }
  }
}
