namespace Landalia.WorkVisual.Scripting.Templates
{
  using System;
  using System.Collections.Generic;
  using Common;


  /// <summary>
  /// Represents a scripting template.
  /// </summary>
  public interface IScriptingTemplate
  {
    #region Properties

    /// <summary>
    /// Gets the name of the template.
    /// </summary>
    String Name { get; }

    /// <summary>
    /// Gets the description of the template.
    /// </summary>
    String Description { get; }

    /// <summary>
    /// Gets the wildcards of the template.
    /// </summary>
    IDictionary<String, String> Wildcards { get; }
    #endregion Properties

    #region Methods
    /// <summary>
    /// Gets all files.
    /// </summary>
    /// <param name="parameters">The dictionary with the wildcards and their values.</param>
    /// <returns>The files.</returns>
    IEnumerable<IFileSource> GetFiles(IDictionary<String, String> parameters);
    #endregion Methods
  }
}
