/*
 * Import/export filter whose state-changed notification can be raised on request.
 */
using BelneVel.Interfaces.ImportExportWizard;

namespace BelneVel.PartialProjectHandler.Contracts
{
    public interface IPartialImportExportFilter : IImportExportFilter
    {
        void FireStateChanged();
    }
}
