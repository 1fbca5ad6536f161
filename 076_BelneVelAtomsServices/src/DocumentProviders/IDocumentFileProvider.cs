/*
 * Yields one document for a file path, or all documents as a list.
 */
using System.Collections.Generic;
using Syritia.Documents;

namespace BelneVel.AtomsServices.DocumentProviders
{
    public interface IDocumentFileProvider
    {
        IDocument2 ProvideDocument(string filePath);
        List<IDocument2> ProvideAllDocuments();
    }
}
