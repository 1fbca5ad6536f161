using System.Collections.Generic;
using Syritia.Components;
using BelneVel.Interfaces.ImportExportWizard;

namespace BelneVel.WorkVisual.Trace.Analysis.ImportExport
{
    /// <summary>
    /// Defines the <see cref="ImportExportWizardsComponent" />
    /// </summary>
    public class ImportExportWizardsComponent : SyritiaComponent, IImportExportFactory
    {
        /// <summary>
        /// Defines the initialized
        /// </summary>
        private bool initialized = false;

        /// <summary>
        /// Gets the TraceAnalysis
        /// </summary>
        public TraceAnalysisComponent TraceAnalysis { get; private set; }

        /// <summary>
        /// The Initialize
        /// </summary>
        public override void Initialize()
        {
            // TraceAnalysis stays null until startup has completed or filters are requested.
            this.ComponentFramework.StartupCompleted += this.ComponentFramework_StartupCompleted;
        }

        /// <summary>
        /// The GetImportExportFilter
        /// </summary>
        /// <returns>The <see cref="IEnumerable{IImportExportFilter}"/></returns>
        public IEnumerable<IImportExportFilter> GetImportExportFilter()
        {
            if (!this.initialized)
            {
                // Filters requested before startup completes trigger the lookup now. A later
                // StartupCompleted only repeats it.
                this.ComponentFramework_StartupCompleted(this, System.EventArgs.Empty);
            }

            return new List<IImportExportFilter>
            {
                new ImportExportFilter(this, new TraceResultsImportExport())
            };
        }

        /// <summary>
        /// The ComponentFramework_StartupCompleted
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="System.EventArgs"/></param>
        private void ComponentFramework_StartupCompleted(object sender, System.EventArgs e)
        {
            // Null when the service is missing. initialized is set anyway, so the lookup is not
            // retried.
            this.TraceAnalysis = this.GetService(typeof(TraceAnalysisComponent)) as TraceAnalysisComponent;
            this.initialized = true;
        }
    }
}
