namespace Landalia.WorkVisual.Scripting.Templates
{
  using System.Collections.Generic;

  /// <summary>
  /// Represents a scripting template manager.
  /// </summary>
  public interface IScriptingTemplateManager
  {
    #region Methods

    /// <summary>
    /// Gets the template.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns>The template.</returns>
    IScriptingTemplate GetTemplate(string name);


    /// <summary>
    /// Gets all templates.
    /// </summary>
    /// <returns>The templates.</returns>
    IEnumerable<IScriptingTemplate> GetTemplates();
    #endregion Methods
  }
}
