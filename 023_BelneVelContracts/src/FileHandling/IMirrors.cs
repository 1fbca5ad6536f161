namespace BelneVel.Contracts.FileHandling
{
  /// <summary>
  /// Converts paths between their expanded and collapsed form.
  /// </summary>
  public interface IMirrors
  {
    /// <summary>
    /// Collapse and Expand convert a path between its two forms.
    /// </summary>
    string Collapse(string path);

    string Expand(string path);
  }
}
