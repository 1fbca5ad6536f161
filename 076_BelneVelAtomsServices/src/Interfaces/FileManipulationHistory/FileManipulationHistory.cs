using System.Collections.Generic;
using System.Linq;

namespace BelneVel.AtomsServices.Interfaces.FileManipulationHistory
{
  /// <summary>
  /// The history of one file manipulation action of an option: the changes it made per target file.
  /// </summary>
  public class FileManipulationHistory
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="FileManipulationHistory"/> class.
    /// </summary>
    public FileManipulationHistory()
    {
      this.FileDependentChanges = new List<TargetFileChanges>();
    }

    /// <summary>
    /// Gets or sets the name of the file manipulation action.
    /// </summary>
    public string ActionName { get; set; }

    /// <summary>
    /// Gets or sets the changes per target file.
    /// </summary>
    public List<TargetFileChanges> FileDependentChanges { get; set; }

    /// <summary>
    /// Gets or sets the name of the file manipulation.
    /// </summary>
    public string FileManipulationName { get; set; }

    /// <summary>
    /// Gets a value indicating whether any target file holds a recorded change.
    /// </summary>
    public bool HasChanges
    {
      get
      {
        return this.FileDependentChanges != null
               && this.FileDependentChanges.Any(change => change.ChangedValues != null && change.ChangedValues.Any());
      }
    }

    /// <summary>
    /// Gets or sets the identifier of the option.
    /// </summary>
    public string OptionIdentifier { get; set; }

    /// <summary>
    /// Gets or sets the version of the option.
    /// </summary>
    public string OptionVersion { get; set; }
  }
}
