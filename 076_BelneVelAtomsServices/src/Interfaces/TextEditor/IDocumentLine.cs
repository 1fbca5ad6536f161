namespace BelneVel.AtomsServices.Interfaces.TextEditor
{
  /// <summary>
  ///   Content string behind a line in the document
  /// </summary>
  public interface IDocumentLine : ITextSegment
  {
    /// <summary>
    ///   contains the line number (1 based, 0 if this is the dummy line after the last line)
    /// </summary>
    int LineNumber { get; }

    /// <summary>
    /// Gets the next line - or null
    /// </summary>
    /// <value>
    /// The next line.
    /// </value>
    IDocumentLine NextLine { get; }

    /// <summary>
    /// Gets the previous line - or null
    /// </summary>
    /// <value>
    /// The previous line.
    /// </value>
    IDocumentLine PreviousLine { get; }
  }
}
