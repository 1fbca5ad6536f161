namespace BelneVel.AtomsServices.Interfaces.OnlineCellsTree
{
  /// <summary>
  /// type of check change
  /// </summary>
  public enum CheckedChangedType
  {
    /// <summary>
    /// The unknown
    /// </summary>
    Unknown,

    /// <summary>
    /// The checked
    /// </summary>
    Checked,

    /// <summary>
    /// The unchecked
    /// </summary>
    Unchecked,

    /// <summary>
    /// The reset
    /// </summary>
    Reset,

    ClearAll,

    ProbingStarted
  }
}
