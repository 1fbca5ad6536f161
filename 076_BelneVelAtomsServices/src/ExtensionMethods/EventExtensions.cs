using System;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AtomsServices.ExtensionMethods
{
  /// <summary>
  /// Extension methods for event <see cref="EventHandler{T}"/> invocation
  /// </summary>
  public static class EventExtensions
  {
    /// <summary>
    /// Invokes all event subscribers safe. 
    /// If a subscriber with a lower event priority sets the event arguments property 
    /// <see cref="System.ComponentModel.CancelEventArgs.Cancel"/> to true, 
    /// then the event will not be invoked for the remaining event subscribers.
    /// </summary>
    /// 
    /// <typeparam name="T">Type of the event args</typeparam>
    /// <param name="handler">Handler of an event</param>
    /// <param name="sender">The event sender</param>
    /// <param name="e">Instance of event args class</param>
    /// <param name="cancelFunc">
    /// Method to check the event canceled state. If the event sender throws an event args 
    /// instance which is derived from <see cref="System.ComponentModel.CancelEventArgs"/>
    /// then use this overload of this extension method. In this case the event will be canceled
    /// if one of the event subscribers set cancel to true.
    /// If set to null (default) then no check will be executed.
    /// </param>
    ///
    /// <example>
    /// <code>
    /// Previous behavior:
    /// if (HandlerAddSensor != null)
    /// {
    ///   HandlerAddSensor(this, new TypeSelectionEventArgs(this));
    /// }
    /// 
    /// Extended behaviour:
    /// HandlerAddSensor.InvokeSafe(this, new TypeSelectionEventArgs(this));
    /// 
    /// With cancel function:
    /// HandlerAddSensor.InvokeSafe(this, new TypeSelectionEventArgs(this), e => e.Cancel);
    /// </code>
    /// </example>
    public static void InvokeSafe<T>(this EventHandler<T> handler, object sender, T e, Func<T, bool> cancelFunc = null)
      where T : EventArgs
    {
      if (handler == null)
      {
        return;
      }

      // Each subscriber is called one by one, so one that throws does not stop the rest, as it
      // would with a plain multicast call.
      var invocationList = handler.GetInvocationList();

      foreach (var action in invocationList)
      {
        try
        {
          // DynamicInvoke goes through reflection, so a subscriber's exception arrives wrapped in
          // TargetInvocationException, and that wrapper is what gets logged.
          action.DynamicInvoke(sender, e);

          // Cancellation is checked only after a subscriber has run successfully. If a subscriber
          // throws after setting Cancel, the loop still moves on to the next one.
          if (cancelFunc != null && cancelFunc(e))
          {
            break;
          }
        }
        catch (Exception ex)
        {
          // Exceptions are logged and swallowed, so the caller never sees subscriber failures.
          DebugLogger.WriteError(ex);
        }
      }
    }
  }
}
