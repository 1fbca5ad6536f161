using System;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows.Input;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands
{
  /// <summary>
  /// Wrapper to handle unexpected exceptions that might occur during command execution.
  /// </summary>
  public abstract class ParameterlessFailSafeCommandBase : ParameterlessCommandBase
  {
    public abstract void FailSafeExecute();

    public abstract void HandleError(Exception ex);

    /// <summary>
    /// Sealed so subclasses cannot bypass the catch; exceptions are logged, passed to HandleError
    /// and not rethrown.
    /// </summary>
    public sealed override void Execute()
    {
      try
      {
        this.FailSafeExecute();
      }
      catch (Exception exception)
      {
        DebugLogger.WriteError(exception);
        HandleError(exception);
      }
    }
  }
}
