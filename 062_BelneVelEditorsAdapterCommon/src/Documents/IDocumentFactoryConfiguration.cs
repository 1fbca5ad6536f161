/*
 * Lists the document types a factory is configured to support.
 */
using System.Collections.Generic;

namespace BelneVel.EditorsAdapter.Common.Documents
{
  public interface IDocumentFactoryConfiguration
  {
    IList<string> SupportedDocumentTypes { get; }
  }
}
