using System.Collections.Generic;
using System.Linq;

namespace BelneVel.AtomsServices.Interfaces.FileManipulation
{
  /// <summary>
  /// A file manipulation together with the files it has already been executed on.
  /// </summary>
  public class FileManipulationExecution
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="FileManipulationExecution"/> class.
    /// </summary>
    /// <param name="fileManipulation">the file manipulation</param>
    /// <param name="executedFiles">the files already manipulated</param>
    public FileManipulationExecution(FileManipulation fileManipulation, IEnumerable<string> executedFiles)
    {
      this.FileManipulation = fileManipulation;
      this.ExecutedFiles = executedFiles == null ? new List<string>() : executedFiles.ToList();
    }

    /// <summary>
    /// Gets the files already manipulated.
    /// </summary>
    public List<string> ExecutedFiles { get; private set; }

    /// <summary>
    /// Gets the file manipulation.
    /// </summary>
    public FileManipulation FileManipulation { get; private set; }
  }
}
