using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace BelneVel.Dtms.Base.UserInterface.Util
{
  /// <summary>
  /// Static services class for setting the wait cursor
  /// </summary>
  internal static class UIServices
  {
    #region Constants and Fields

    private static bool isBusy;

    #endregion

    /// <summary>
    /// Set busy state in application programm
    /// </summary>
    public static void SetBusyState()
    {
      // The busy state clears itself once the dispatcher reaches idle priority, that is, after
      // pending work has run.
      SetBusyState(true);
    }

    /// <summary>
    /// Invoked if time elapsed
    /// </summary>
    /// <param name="sender">Timer</param>
    /// <param name="e">Not used</param>
    private static void dispatcherTimer_Tick(object sender, System.EventArgs e)
    {
      DispatcherTimer dispatcherTimer = sender as DispatcherTimer;
      if (dispatcherTimer != null)
      {
        SetBusyState(false);
        // Stopping makes the timer fire once.
        dispatcherTimer.Stop();
      }
    }

    /// <summary>
    /// Sets or clears the busy state.
    /// </summary>
    /// <param name="busy">if set to <c>true</c> the application is busy.</param>
    private static void SetBusyState(bool busy)
    {
      // Repeated calls while busy do nothing, so at most one timer is pending.
      if (busy != isBusy)
      {
        isBusy = busy;
        // OverrideCursor applies across the whole application; null restores the normal cursors.
        Mouse.OverrideCursor = busy ? Cursors.Wait : null;

        if (isBusy)
        {
          // This constructor overload starts the timer at once with a zero interval. Without an
          // application dispatcher no timer is created.
          if (Application.Current?.Dispatcher != null)
            new DispatcherTimer(TimeSpan.FromSeconds(0), DispatcherPriority.ApplicationIdle, dispatcherTimer_Tick, Application.Current.Dispatcher);
        }
      }
    }
  }
}
