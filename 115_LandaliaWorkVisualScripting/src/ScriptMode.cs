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
    Release = 1
  }
}
