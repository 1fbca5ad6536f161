namespace BelneVel.ImportExportWizard.CSVPathImport
{
    using System.Collections.Generic;

    using Syritia.Components;
    using AtomsServicesInterfaces;

    using BelneVel.Interfaces.ImportExportWizard;

    using Syritia.UIFramework;
    using Syritia.ObjectStore;
    using System;

    /// <summary>
    /// Import factory for CSV paths.
    /// </summary>
    [global::System.ComponentModel.ToolboxItem(false)]
    public class CSVPathImportFactory : SyritiaComponent, IImportExportFactory
    {
        /// <summary>
        /// Access point of atoms services
        /// </summary>
        public IAtomsServices AtomsServices { get; internal set; }

        /// <summary>
        /// Access point of the object store.
        /// </summary>
        public IObjectStore ObjectStore { get; internal set; }

        /// <summary>
        /// Access point to the UI.
        /// </summary>
        public IUIFramework2 UIFramework { get; internal set; }

        /// <summary>
        /// Creates a CSV path import factory.
        /// </summary>
        public CSVPathImportFactory()
        {
        }

        /// <summary>
        /// Initializes the CSV path import factory.
        /// </summary>
        public override void Initialize()
        {
            // Services are resolved once startup has finished, not here.
            ComponentFramework.StartupCompleted += this.OnComponentFrameworkStartupCompleted;
        }

        /// <summary>
        /// Gets the CSV path import filter.
        /// </summary>
        /// <returns>The CSV path import filter.</returns>
        public IEnumerable<IImportExportFilter> GetImportExportFilter()
        {
            // Each call builds a new filter with its own pages and its own ObjectStoreChanged
            // subscription.
            return new List<IImportExportFilter>() { new CSVPathImportFilter(this) };
        }

        private void OnComponentFrameworkStartupCompleted(object sender, EventArgs e)
        {
            // The services stay null until startup has completed. Filters must only be created
            // after that, because the filter constructor uses ObjectStore and AtomsServices.
            AtomsServices = GetService(typeof(IAtomsServices)) as IAtomsServices;
            ObjectStore = GetService(typeof(IObjectStore)) as IObjectStore;
            UIFramework = GetService(typeof(IUIFramework2)) as IUIFramework2;
        }
    } 
}
