namespace BelneVel.Debugging
{
  using BelneVel.CoreUtil.Windows;
  using System;

  /// <summary>
  /// Provides helper methods for the <see cref="IDispatcher"/> interface.
  /// </summary>
  internal static class DispatcherExtension
  {
    /// <summary>
    /// If the application has access to the dispatcher thread, it will call the action without dispatching.
    /// Otherwise the delegate is invoked on the dispatcher thread.
    /// </summary>
    /// <param name="dispatcher">
    /// The dispatcher to use.
    /// </param>
    /// <param name="action">
    /// The action to call.
    /// </param>
    public static void InvokeIfRequired(this IDispatcher dispatcher, Action action)
    {
      // On the dispatcher's own thread the action runs directly. From any other thread it is
      // handed to dispatcher.Invoke.
      if (dispatcher.CheckAccess())
      {
        action();
        return;
      }

      dispatcher.Invoke(action);
    }
  }
}
