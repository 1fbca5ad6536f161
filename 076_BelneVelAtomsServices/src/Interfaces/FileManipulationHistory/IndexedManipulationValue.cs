using BelneVel.AtomsServices.OptionHandling.FileManipulations.Contracts;

namespace BelneVel.AtomsServices.Interfaces.FileManipulationHistory
{
  /// <summary>
  /// One of several equal manipulation blocks in a file, numbered by its index.
  /// </summary>
  public class IndexedManipulationValue
  {
    /// <summary>
    /// Gets or sets the index of the block.
    /// </summary>
    public int Index { get; set; }

    /// <summary>
    /// Gets or sets the numbered marker of the block.
    /// </summary>
    public ActionMarker UsedActionMarker { get; set; }

    /// <summary>
    /// Gets or sets the content of the block.
    /// </summary>
    public string Value { get; set; }
  }
}
