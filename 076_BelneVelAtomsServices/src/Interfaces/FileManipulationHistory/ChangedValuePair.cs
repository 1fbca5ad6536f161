using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.XchgFileInputActionData;

namespace BelneVel.AtomsServices.Interfaces.FileManipulationHistory
{
  /// <summary>
  /// The history of one sub action on one target file.
  /// </summary>
  public class ChangedValuePair
  {
    /// <summary>
    /// Gets or sets the serialized history of the sub action.
    /// </summary>
    public string FileManipulationValue { get; set; }

    /// <summary>
    /// Gets or sets the schema version the history was written with.
    /// </summary>
    public string HistorySchemaVersion { get; set; }

    /// <summary>
    /// Gets or sets the value that was replaced (legacy history).
    /// </summary>
    public string ReplacedValue { get; set; }

    /// <summary>
    /// Gets or sets the name of the sub action.
    /// </summary>
    public string SubactionName { get; set; }

    /// <summary>
    /// Gets or sets the type of the sub action.
    /// </summary>
    public XchgInputActionType XchgInputActionType { get; set; }

    /// <summary>
    /// Creates a copy of this pair.
    /// </summary>
    /// <returns>the copy</returns>
    public ChangedValuePair Clone()
    {
      return (ChangedValuePair)this.MemberwiseClone();
    }
  }
}
