namespace Landalia.WorkVisual.Scripting.Templates
{
  using System;
  using System.Collections.Generic;


  /// <summary>
  /// Represents a scripting template provider which supplies <see cref="IScriptingTemplate"/> instances.
  /// </summary>
  public interface IScriptingTemplateProvider
  {
    #region Methods
    /// <summary>
    /// Determines whether the provider contains the specified template.
    /// </summary>
    /// <param name="name">The name of the specified template.</param>
    /// <returns>
    ///   <c>true</c> if the template is contained, otherwise <c>false</c>.
    /// </returns>
    Boolean ContainsTemplate(String name);

    /// <summary>
    /// Gets the specified template.
    /// </summary>
    /// <param name="name">The name of the specified template.</param>
    /// <returns>The template.</returns>
    IScriptingTemplate GetTemplate(String name);

    /// <summary>
    /// Gets all supplied templates.
    /// </summary>
    IEnumerable<IScriptingTemplate> GetTemplates();
    #endregion Methods
  }
}
