using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.Interfaces.PrintManager
{
    /// <summary>
    /// Shows the print dialog for documents from a provider.
    /// </summary>
    public interface IPrintManager
    {
        /// <summary>
        /// Shows the print dialog.
        /// </summary>
        /// <param name="provider">The provider.</param>
        /// <param name="context">The context.</param>
        /// <param name="parameters">The parameters.</param>
        bool? ShowPrintDialog(IPrintableDocumentsProvider provider, IDomainObject context, params object[] parameters);
    }
}
