using System.Collections.Generic;

namespace BelneVel.AtomsServices.Interfaces.FileManipulation
{
  /// <summary>
  /// One action of a file manipulation.
  /// </summary>
  public class FileManipulationAction
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="FileManipulationAction"/> class.
    /// </summary>
    /// <param name="fileManipulation">the file manipulation the action belongs to</param>
    public FileManipulationAction(FileManipulation fileManipulation)
    {
      this.FileManipulation = fileManipulation;
      this.Parameters = new List<FileManipulationParameter>();
      this.AdditionalFiles = new List<AdditionalFile>();
    }

    /// <summary>
    /// Gets or sets the action type.
    /// </summary>
    public FileManipulationActionType ActionType { get; set; }

    /// <summary>
    /// Gets the additional files of the action.
    /// </summary>
    public List<AdditionalFile> AdditionalFiles { get; private set; }

    /// <summary>
    /// Gets or sets the content (the tool's input file).
    /// </summary>
    public string Content { get; set; }

    /// <summary>
    /// Gets the file manipulation the action belongs to.
    /// </summary>
    public FileManipulation FileManipulation { get; private set; }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Gets the parameters of the action.
    /// </summary>
    public List<FileManipulationParameter> Parameters { get; private set; }

    /// <summary>
    /// Gets or sets the tool executing the action.
    /// </summary>
    public FileManipulationTool Tool { get; set; }
  }
}
