namespace Landalia.WorkVisual.Scripting
{
  using System.Resources;
  using Microsoft.CodeAnalysis;


  /// <summary>
  /// Defines speciefied compiler mode.
  /// </summary>
  public enum ScriptMode
  {
    /// <summary>
    /// The <see cref="ScriptMode.Debug"/> configuration.
    /// </summary>
    Debug = 0,

    /// <summary>
    /// The <see cref="ScriptMode.Release"/> configuration.
    /// </summary>
    Release = 1,

    /// <summary>
    /// A script run from its file: compiled against the file with debugging symbols, as <see cref="ScriptMode.Debug"/>.
    /// </summary>
    File = Debug,

    /// <summary>
    /// A script without a file (interactive submissions): no debugging symbols, as <see cref="ScriptMode.Release"/>.
    /// </summary>
    Normal = Release
  }
}
