namespace BelneVel.AtomsServices.Interfaces.TextEditor
{
  /// <summary>
  /// allows to read or write external (not archived) files
  /// </summary>
  public interface IExternalFileAccess
  {
    /// <summary>
    /// get file text
    /// </summary>
    /// <param name="filePath">the absolute path of the external file</param>
    /// <returns>feile content</returns>
    string GetText(string filePath);

    /// <summary>
    /// get line text
    /// </summary>
    /// <param name="filePath">the absolute path of the external file</param>
    /// <param name="line">the line number</param>
    /// <returns>the line text, empty string if line doesn't exist</returns>
    string GetText(string filePath, int line);

    /// <summary>
    /// Writes the specified text.
    /// </summary>
    /// <param name="path">the absolute path of the external file</param>
    /// <param name="text">the file text</param>
    void SetText(string path, string text);

    /// <summary>
    /// file readonly test - true means that the file exists and is readonly.
    /// </summary>
    /// <param name="filePath">the absolute path of the external file</param>
    bool IsReadonly(string filePath);
  }
}
