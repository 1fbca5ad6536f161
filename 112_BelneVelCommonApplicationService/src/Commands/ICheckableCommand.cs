namespace BelneVel.Common.ApplicationServices.Commands {
  /// <summary>
  /// Marker interface to indicate that a given command can be checked by calling Check prior to calling Execute later
  /// </summary>
  /// <remarks>
  /// Check tests if command or the command represented by a <see cref="CommandCall"/> can be executed.
  /// Any problem identified results in an exception being raised
  /// </remarks>
  public interface ICheckableCommand {
    /// <summary>
    /// A normal return means no problem was found; there is no boolean result to check.
    /// </summary>
    void Check(object context, object[] parameters);
  }
}
