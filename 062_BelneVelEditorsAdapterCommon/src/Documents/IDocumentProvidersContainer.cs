/*
 * Exposes a settable list of document file providers.
 */
using System.Collections.Generic;

using BelneVel.AtomsServices.DocumentProviders;

namespace BelneVel.EditorsAdapter.Common.Documents
{
  public interface IDocumentProvidersContainer
  {
    IList<IDocumentFileProvider> DocumentFileProviders { get; set; }
  }
}
