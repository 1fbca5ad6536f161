namespace Landalia.WorkVisual.Scripting
{
  /// <summary>
  /// Represents a general object.
  /// </summary>
  public interface IScriptingObject
  {
    #region methods

    /// <summary>
    /// Sets a generic property.
    /// </summary>
    /// <param name="name">The name of the property.</param>
    /// <param name="value">The value of the property.</param>
    void SetProperty(string name, object value);

    /// <summary>
    /// Gets a generic property.
    /// </summary>
    /// <param name="name">The name of the property.</param>
    /// <returns>The value of the property.</returns>
    object GetProperty(string name);

    #endregion methods
  }
}
