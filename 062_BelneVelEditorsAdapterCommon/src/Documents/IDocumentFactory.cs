/*
 * Creates documents for file paths. It offers a check for whether a path is supported and an
 * overload that takes a force flag.
 */
using Syritia.Documents;

namespace BelneVel.EditorsAdapter.Common.Documents
{
  public interface IDocumentFactory
  {
    bool CanCreateDocument(string filePath);

    IDocument2 CreateDocument(string filePath);

    IDocument2 CreateDocument(string filePath, bool force);
  }
}
