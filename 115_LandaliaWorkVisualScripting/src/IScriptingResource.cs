namespace Landalia.WorkVisual.Scripting
{
  using System.Globalization;
  using System.Resources;
  using Microsoft.CodeAnalysis;


  /// <summary>
  /// Represents a resource element.
  /// </summary>
  public interface IScriptingResource :
    IScriptingObject
  {
    #region properties

    /// <summary>
    /// Gets the name of the instance.
    /// </summary>
    string Name { get; }

    #endregion properties

    #region methods

    /// <summary>
    /// Gets the text of the resource element.
    /// </summary>
    /// <param name="cultureInfo">The language culture information.</param>
    /// <returns>The text of the resource element.</returns>
    string GetText(string cultureInfo);

    /// <summary>
    /// Gets the text of the resource element.
    /// </summary>
    /// <param name="cultureInfo">The language culture information.</param>
    /// <returns>The text of the resource element.</returns>
    string GetText(CultureInfo cultureInfo);

    /// <summary>
    /// Sets the text of the resource element.
    /// </summary>
    /// <param name="text">The text of the resource element.</param>
    /// <param name="cultureInfo">The language culture information.</param>
    void SetText(string text, string cultureInfo);

    /// <summary>
    /// Sets the text of the resource element.
    /// </summary>
    /// <param name="text">The text of the resource element.</param>
    /// <param name="cultureInfo">The language culture information.</param>
    void SetText(string text, CultureInfo cultureInfo);

    #endregion methods
  }
}
