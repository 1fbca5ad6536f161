/*
 * Holds the document file providers that DocumentFactory asks in list order. The list reference is
 * stored as given, may be null and can be replaced later.
 */
using System.Collections.Generic;
using BelneVel.AtomsServices.DocumentProviders;

namespace BelneVel.EditorsAdapter.Common.Documents
{
    public class DocumentProvidersContainer : IDocumentProvidersContainer
    {
        public DocumentProvidersContainer(IList<IDocumentFileProvider> documentFileProviders)
        {
            DocumentFileProviders = documentFileProviders;
        }

        public IList<IDocumentFileProvider> DocumentFileProviders { get; set; }
    }
}
