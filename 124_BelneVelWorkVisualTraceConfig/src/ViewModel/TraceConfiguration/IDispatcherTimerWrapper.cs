using System;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration
{
  /// <summary>
  /// Dispatcher timer wrapper for testing purpose. Add additional functionality if needed.
  /// </summary>
  public interface IDispatcherTimerWrapper
  {
    /// <summary>
    /// True between Start and Stop; a manual Tick does not change it.
    /// </summary>
    bool IsEnabled { get; }

    /// <summary>
    /// Registers the tick function that will be executed on every time tick
    /// </summary>
    /// <param name="tickAction">The tick action.</param>
    void RegisterTickFunc(Action tickAction);

    /// <summary>
    /// Starts the timer
    /// </summary>
    void Start();
    /// <summary>
    /// Manual timer tick. This can be used for testing purpose.
    /// </summary>
    void Tick();

    /// <summary>
    /// Stops the timer
    /// </summary>
    void Stop();
  }
}
