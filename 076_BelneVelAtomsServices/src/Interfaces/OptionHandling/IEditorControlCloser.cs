namespace BelneVel.AtomsServices.Interfaces.OptionHandling
{
  /// <summary>
  /// AF implementations for OptionHanlding reads some files from project. If these files are opened in the LayoutManagerDocuments for the sake of restore the error occurres that the files are blocked.
  /// This Interface is used to close these Documents in the LayoutManagerDocuments if opened.
  /// </summary>
  public interface IEditorControlCloser
  {
    /// <summary>
    /// Closes a opened document in the LayoutManagerDocuments if exists. Editor documents of the file to close are closed without saving.
    /// </summary>
    /// <param name="archiveFilePath">file to close</param>
    void Close(string archiveFilePath);

    /// <summary>
    /// Determines if a editor document of the given archive file is opened and without saving modifications
    /// </summary>
    /// <param name="archiveFilePath">archive file to check</param>
    /// <returns>true if modifications exist otherwise false</returns>
    bool HasModifications(string archiveFilePath);
  }
}
