/*
 * Produces the printable documents for a domain-object context and optional extra parameters, the
 * same arguments that IPrintManager.ShowPrintDialog takes.
 */
using System.Collections.Generic;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.Interfaces.PrintManager
{
    public interface IPrintableDocumentsProvider
    {
        /// <summary>
        /// Gets the printable documents.
        /// </summary>
        IEnumerable<IPrintableDocument> GetPrintableDocuments(IDomainObject context, params object[] parameters);        
    }
}
