using System;

namespace Syritia.SignalConnection
{
  /// <summary>
  /// Error of the signal connection functions.
  /// </summary>
  [Serializable]
  public class SignalConnectionException : Exception
  {
    public SignalConnectionException(string message)
      : base(message)
    {
    }
  }
}
