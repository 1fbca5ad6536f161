namespace BelneVel.AtomsServices.Interfaces.FileManipulationHistory
{
  /// <summary>
  /// History of one block removed by a cut action.
  /// </summary>
  public class CutHistoryValue
  {
    /// <summary>
    /// Gets or sets the marker left in place of the removed block.
    /// </summary>
    public string Marker { get; set; }

    /// <summary>
    /// Gets or sets the removed block.
    /// </summary>
    public string RemovedValue { get; set; }
  }
}
