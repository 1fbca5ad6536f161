using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Syritia.Components;
using Syritia.UIFramework;

using BelneVel.Interfaces.ImportExportWizard;
using BelneVel.WorkVisual.Trace.Config.Properties;
using BelneVel.WorkVisual.Trace.Config.Util;

namespace BelneVel.WorkVisual.Trace.Config.ImportExport
{
    /// <summary>
    /// Import-Export wizard component factory for importing and exporting Trace configurations
    /// </summary>
	public class TraceConfigImportExportWizardsComponent : SyritiaComponent, IImportExportFactory
	{
		#region DI properties

		/// <summary>
		/// The trace config component
		/// </summary>
        public TraceConfigComponent TraceConfig { get; private set; }

		#endregion

		#region private member
	    /// <summary>
	    /// Set once TraceConfig has been looked up, either by the startup event or on first demand.
	    /// </summary>
	    private bool initialized;

	    #endregion

		#region IImportExportFilter Methods

		/// <summary>
		/// Get import-export filter for Trace configurations
		/// </summary>
		/// <returns>wizard creator</returns>
        public IEnumerable<IImportExportFilter> GetImportExportFilter()
		{
			// A wizard requested before startup completes would otherwise get a filter without
			// resources.
			if (!initialized)
			{
				this.ComponentFramework_StartupCompleted(this, EventArgs.Empty);
			}
			// A new filter is created on each call, so no page state carries over between wizard
			// runs.
			return new List<IImportExportFilter> { new TraceConfigImportExportFilter(this, Constants.TraceUserConfigurationDirectory) };
		}

		#endregion

		/// <summary>
		/// Initializes this instance by subscribing to the StartupCompleted event.
		/// </summary>
		public override void Initialize()
        {
            // TraceConfig stays null until this event fires or a filter is requested.
            this.ComponentFramework.StartupCompleted += this.ComponentFramework_StartupCompleted;
        }

		/// <summary>
		/// Is fired when Startup is completed.
		/// Uses DI to get the trace config
		/// </summary>
		/// <param name="sender">The object.</param>
		/// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
		private void ComponentFramework_StartupCompleted(object sender, EventArgs e)
		{
			// The as-cast gives null if the service is missing or of another type, and the filter
			// then has no resources.
			this.TraceConfig = this.GetService(typeof(TraceConfigComponent)) as TraceConfigComponent;
			initialized = true;
		}
	}
}
