namespace BelneVel.AtomsServices.Interfaces.PrintManager
{
  /// <summary>
  /// This implemented interface enables printing for a specific domain (e.g. project tree),
  /// The intended use is that a feature can make a print for the user without the IPrintManager needed to know the details
  /// </summary>
  public interface IPrintOperations
  {
    /// <summary>
    /// Prepares the document before the print manager prints it.
    /// </summary>
    void InitializeDocument();
  }
}
