namespace Landalia.WorkVisual.Scripting
{
  using System;
  using System.Resources;


  /// <summary>
  /// Represents an option of a scripting project.
  /// </summary>
  public interface IScriptingOption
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

    #region methods

    /// <summary>
    /// Removes all installed resources of the instance from the related <see cref="IScriptingMachinesCollection"/> instance.
    /// </summary>
    void Remove();

    #endregion methods
  }
}
