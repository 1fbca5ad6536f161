using System.Collections.Generic;

namespace BelneVel.AtomsServices.Interfaces.FileManipulationHistory
{
  /// <summary>
  /// The changes a file manipulation made to one target file.
  /// </summary>
  public class TargetFileChanges
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="TargetFileChanges"/> class.
    /// </summary>
    public TargetFileChanges()
    {
      this.ChangedValues = new List<ChangedValuePair>();
    }

    /// <summary>
    /// Gets or sets the changes, one per sub action.
    /// </summary>
    public List<ChangedValuePair> ChangedValues { get; set; }

    /// <summary>
    /// Gets or sets the target file path (relative to the working directory).
    /// </summary>
    public string TargetFilePath { get; set; }
  }
}
