namespace Landalia.WorkVisual.Scripting
{
  using System;
  using System.Resources;
  using Microsoft.CodeAnalysis;


  /// <summary>
  /// Represents a workvisual solution.
  /// </summary>
  public interface IScriptingSolution :
    IScriptingObject
  {
    #region properties

    /// <summary>
    /// Gets the <see cref="IScriptingCatalogsCollection"/> instance.
    /// </summary>
    IScriptingCatalogsCollection Catalogs { get; }

    /// <summary>
    /// Gets the <see cref="IScriptingCell"/> instance of the opened solution.
    /// </summary>
    IScriptingCell Cell { get; }

    /// <summary>
    /// Gets the full path of the solution.
    /// </summary>
    string FilePath { get; }

    #endregion properties

    #region methods

    /// <summary>
    /// Closes the instance.
    /// </summary>
    void Close();

    /// <summary>
    /// Closes the instance.
    /// </summary>
    /// <param name="save"><c>True</c>, if the everything should be saved, otherwise <c>false</c>.</param>
    void Close(bool save);

    /// <summary>
    /// Converts a solution to an earlier or later workvisual version.
    /// </summary>
    /// <param name="aszFilePath">The file path.</param>
    /// <param name="overrideExisting">If this parameter is set to <see langword="true"/>, 
    /// an existing file will be overridden.</param>
    /// <returns>The file path of the converted solution.</returns>
    string Convert(string aszFilePath, bool overrideExisting);

    /// <summary>
    /// Converts a solution to an earlier or later workvisual version.
    /// </summary>
    /// <param name="aszFilePath">The file path.</param>
    /// <returns>The new file path of the converted solution.</returns>
    string Convert(string aszFilePath);

    /// <summary>
    /// Creates a new solution with the specified filePath as destination.
    /// </summary>
    /// <param name="filePath">The file path.</param>
    /// <returns><see cref="IScriptingCell"/></returns>
    IScriptingCell Create(string filePath);

    /// <summary>
    /// Creates a new solution with the specified filePath as destination.
    /// </summary>
    /// <param name="filePath">The file path.</param>
    /// <param name="description">The description of the solution.</param>
    /// <returns><see cref="IScriptingCell"/></returns>
    IScriptingCell Create(string filePath, string description);

    /// <summary>
    /// Creates a new solution with the specified filePath as destination.
    /// </summary>
    /// <param name="filePath">The file path.</param>
    /// <param name="overwrite">If this parameter is set to <see langword="true"/>, 
    /// an existing file will be overridden.</param>
    /// <returns><see cref="IScriptingCell"/></returns>
    IScriptingCell Create(string filePath, bool overwrite);

    /// <summary>
    /// Creates a new solution with the specified filePath as destination.
    /// </summary>
    /// <param name="filePath">The file path.</param>
    /// <param name="description">A description of the solution.</param>
    /// <param name="overwrite">If this parameter is set to <see langword="true"/>, 
    /// an existing file will be overridden.</param>
    /// <returns><see cref="IScriptingCell"/></returns>
    IScriptingCell Create(string filePath, string description, bool overwrite);

    /// <summary>
    /// Gets the description of the solution.
    /// </summary>
    /// <returns>The description of the solution.</returns>
    string GetDescription();

    /// <summary>
    /// Gets the lease time of the solution.
    /// </summary>
    /// <returns>The lease time of the solution.</returns>
    int GetLeaseTime();

    /// <summary>
    /// Gets the version of the instance.
    /// </summary>
    /// <returns>The version of the solution.</returns>
    Version GetVersion();

    /// <summary>
    /// Gets a value indicating whether a solution is open.
    /// </summary>
    /// <returns><c>True</c>, if a solution is open, otherwise <c>false</c>.</returns>
    bool IsOpen();

    /// <summary>
    /// Gets a value indicating whether the solution has to be updated.
    /// </summary>
    /// <param name="filePath">The file path.</param>
    /// <returns><c>True</c>, if the solution has to be updated, <c>false</c> otherwise.</returns>
    bool NeedsUpdate(string filePath);

    /// <summary>
    /// Opens the solution.
    /// </summary>
    /// <param name="filePath">The file path.</param>
    /// <returns><see cref="IScriptingCell"/></returns>
    IScriptingCell Open(string filePath);

    /// <summary>
    /// Opens the solution.
    /// </summary>
    /// <param name="filePath">The file path.</param>
    /// <param name="missingCatalog">Table with missing catalogs</param>
    /// <returns><see cref="IScriptingCell"/></returns>
    IScriptingCell Open(string filePath, Action<string> missingCatalog);

    /// <summary>
    /// Opens the solution.
    /// </summary>
    /// <param name="filePath">The file path.</param>
    /// <param name="automaticUpdate">Update automatically without dialog.</param>
    /// <param name="missingCatalog">Table with missing catalogs</param>
    /// <returns>The scripting cell.</returns>
    IScriptingCell Open(string filePath, bool automaticUpdate, Action<string> missingCatalog);

    /// <summary>
    /// Opens the solution.
    /// </summary>
    /// <param name="filePath">The file path.</param>
    /// <param name="automaticUpdate">Update automatically without dialog.</param>
    /// <returns>The scripting cell.</returns>
    IScriptingCell Open(string filePath, bool automaticUpdate);

    /// <summary>
    /// Saves the solution.
    /// </summary>
    void Save();

    /// <summary>
    /// Saves the solution as specified by the <see paramref="filePath" /> parameter.
    /// </summary>
    /// <param name="filePath">The new file path.</param>
    void SaveAs(string filePath);

    /// <summary>
    /// Saves the solution as specified by the <see paramref="filePath" /> parameter.
    /// </summary>
    /// <param name="filePath">The new file path.</param>
    /// <param name="overwrite">If this parameter is set to <c>true</c>, an existing file will be overridden.</param>
    void SaveAs(string filePath, bool overwrite);

    /// <summary>
    /// Sets the description of the solution.
    /// </summary>
    /// <param name="description">The description of the solution.</param>
    void SetDescription(string description);

    /// <summary>
    /// Sets the lease time of the solution.
    /// </summary>
    /// <param name="time">The lease time of the solution.</param>
    void SetLeaseTime(int time);

    /// <summary>
    /// Updates the specified solution and saves it to the specified destination.
    /// </summary>
    /// <param name="filePath">The file path.</param>
    void Update(string filePath);

    #endregion methods
  }
}
