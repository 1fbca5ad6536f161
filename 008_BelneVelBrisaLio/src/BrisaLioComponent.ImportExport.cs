using System.Collections.Generic;
using BelneVel.BrisaLio.ConvertAszWizard;
using BelneVel.Interfaces.ImportExportWizard;

namespace BelneVel.BrisaLio
{
    public partial class BrisaLioComponent
    {
        /// <summary>The one filter this component offers: converting an archived project into a solution.</summary>
        public IEnumerable<IImportExportFilter> GetImportExportFilter()
        {
            return importExportFilters ?? (importExportFilters = new List<IImportExportFilter> { new ConvertAszProjectFilter(this) });
        }
    }
}
