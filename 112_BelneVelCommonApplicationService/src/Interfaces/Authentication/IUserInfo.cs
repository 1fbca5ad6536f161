using System;
using System.Security;
using System.Security.Authentication;
using System.Globalization;

namespace BelneVel.Common.ApplicationServices.Interfaces.Authentication {
  /// <summary>
  /// Interface used to communicate information about a currently logged on user.
  /// </summary>
  /// <remarks>
  /// An instance of this interface might be used in connection to a user key bar implementation to adapt
  /// the user rights or to a view that customizes view behaviour based on the size of the current user.
  /// </remarks>
  public interface IUserInfo {
    String SystemName { get; }
    String DisplayName { get; }
    /// <summary>
    /// Int16, so levels range from -32768 to 32767.
    /// </summary>
    Int16 UserLevel { get; }
    Boolean IsDefault { get; }

    /// <summary>
    /// Takes the culture per call, whereas UpdateCulture changes the instance itself.
    /// </summary>
    String GetTranslatedName(CultureInfo info);
    void UpdateCulture(CultureInfo cultureInfo);
  }
}
