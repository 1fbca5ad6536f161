using System;

namespace BelneVel.Common.ApplicationServices.UserkeyBar {
  /// <summary>
  /// A component holding user key bars that can be opened by their ID.
  /// </summary>
  public interface IUserkeyBarRepository {
    /// <summary>
    /// Gets the user key bar with the given ID.
    /// </summary>
    /// <returns>True if the repository holds that bar.</returns>
    Boolean TryGetUserkeyBar(String barID, out IUserkeyBar userKeyBar);
  }
}
