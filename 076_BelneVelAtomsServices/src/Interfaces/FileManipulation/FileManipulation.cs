using System.Collections.Generic;

namespace BelneVel.AtomsServices.Interfaces.FileManipulation
{
  /// <summary>
  /// A file manipulation of an option: a target file and the actions applied to it.
  /// </summary>
  public class FileManipulation
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="FileManipulation"/> class.
    /// </summary>
    public FileManipulation()
    {
      this.Actions = new List<FileManipulationAction>();
    }

    /// <summary>
    /// Gets the actions of this file manipulation.
    /// </summary>
    public List<FileManipulationAction> Actions { get; private set; }

    /// <summary>
    /// Gets or sets the option this file manipulation depends on.
    /// </summary>
    public string DependingOption { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the file history is ignored on reinstall.
    /// </summary>
    public bool IgnoreFileHistoryOnReinstall { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the file history is ignored on update.
    /// </summary>
    public bool IgnoreFileHistoryOnUpdate { get; set; }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the target file (may contain wildcards).
    /// </summary>
    public string TargetFile { get; set; }
  }
}
