namespace Landalia.WorkVisual.Scripting.Templates
{

  using Microsoft.CodeAnalysis;

  /// <summary>
  /// Represents the type of the file.
  /// </summary>
  public enum TemplateFileType
  {
    /// <summary>
    /// The file is a content file.
    /// </summary>
    Content = 0,

    /// <summary>
    /// The file is a script.
    /// </summary>
    Script = 1,

    /// <summary>
    /// The file is a documentation file.
    /// </summary>
    Documentation = 2,

    /// <summary>
    /// The file is a text file.
    /// </summary>
    Text = 3,

    /// <summary>
    /// The file is an image file.
    /// </summary>
    Image = 4,

    /// <summary>
    /// The file is a debug or task configuration of the editor (e.g. .vscode/launch.json), with placeholders.
    /// </summary>
    DebugConfiguration = 5,
  }
}
