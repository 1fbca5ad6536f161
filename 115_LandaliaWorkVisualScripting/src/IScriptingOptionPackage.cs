namespace Landalia.WorkVisual.Scripting
{
  using System;
  using System.Resources;


  /// <summary>
  /// Represents an option package of a scripting project.
  /// </summary>
  public interface IScriptingOptionPackage
  {
    #region properties

    /// <summary>
    /// Gets the name of the instance.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Gets the version of the instance.
    /// </summary>
    Version Version { get; }

    #endregion properties
  }
}
