/*
 * Supplies the import and export filters that one source makes available.
 */
using System.Collections.Generic;

namespace BelneVel.Interfaces.ImportExportWizard
{
    public interface IImportExportFactory
    {
        IEnumerable<IImportExportFilter> GetImportExportFilter();
    }
}
