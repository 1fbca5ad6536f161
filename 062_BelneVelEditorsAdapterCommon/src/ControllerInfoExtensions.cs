using System;
using BelneVel.Debugging;

namespace BelneVel.EditorsAdapter.Common
{
  /// <summary>
  /// ControllerInfo extension methods.
  /// </summary>
  public static class ControllerInfoExtensions
  {
    /// <summary>
    /// This method returns if inline mechanism is supported.
    /// </summary>
    /// <param name="controllerInfo">the controller info</param>
    /// <returns></returns>
    public static bool AreInlineFormsAvailable(this IControllerInfo controllerInfo)
    {
      // A null controller info counts as unsupported.
      if (controllerInfo == null)
      {
        return false;
      }

      // 8.6 is the lowest version accepted. 8.6.0 and 9.0 pass; 8.5.9 fails.
      return controllerInfo.Version >= new Version(8, 6);
    }
  }
}
