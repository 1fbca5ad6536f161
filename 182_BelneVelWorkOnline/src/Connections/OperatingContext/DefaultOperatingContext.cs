namespace BelneVel.WorkOnline.Connections.OperatingContext
{
  using System;
  using BelneVel.WorkOnline.Contracts;

  /// <summary>
  ///   Implements an <see cref="IOperatingContext">operating context</see> without any specific behavior
  /// </summary>
  public class DefaultOperatingContext : IOperatingContext
  {
    #region Implementation of IDisposable

    /// <summary>
    ///   Releases unmanaged and - optionally - managed resources
    /// </summary>
    public void Dispose()
    {
    }

    #endregion Implementation of IDisposable

    #region Implementation of IOperatingContext

    /// <summary>
    /// Always grants access, and the other members do nothing, so callers can run the operating
    /// sequence with no controller behind it.
    /// </summary>
    public bool HasOperatingAccess()
    {
      return true;
    }

    public void RequestOperatingAccess(Action<string> accessNotifyMessage)
    {
    }

    public void StartOperating()
    {
    }

    public void Operate(double percentageDone)
    {
    }

    public void StopOperating()
    {
    }

    #endregion Implementation of IOperatingContext
  }
}
