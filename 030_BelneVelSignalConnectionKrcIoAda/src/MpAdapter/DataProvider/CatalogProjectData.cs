/*
 * Builds a read-only project view from a catalog option description. Variables come from the
 * catalog. The input and output configurations are read from the catalog's stored segment
 * information or, when there is none, derived from those variables. The segments data is built
 * last because it needs the finished configurations. Task names come from the catalog properties,
 * data types are not provided, and the used-library list starts empty.
 */
using System;
using System.Collections.Generic;
using Syritia.Components;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.DataProvider
{
    public class CatalogProjectData
        : IMpProjectData
    {
        private readonly IOptionDescription catalog;
        private readonly ICommonResourceService2 resourceService;
        private readonly CatalogVariablesData variablesData;
        private readonly CatalogSegmentsData segmentsData;
        private readonly IOConfigurations ioConfigurations;
        private readonly List<string> usedLibraries;
        private readonly IList<string> taskNames;

        public CatalogProjectData(IOptionDescription catalog,
            ICommonResourceService2 resourceService)
        {
            this.catalog = catalog;
            this.resourceService = resourceService;
            // Must be created before the segment branch, since CalculateFromVariables reads
            // variablesData.AllVariables.
            variablesData = new CatalogVariablesData(this, catalog);
            List<IMpIOConfiguration> inputConfigurations;
            List<IMpIOConfiguration> outputConfigurations;
            if (SegmentExtractor.ContainsSegmentInformation(catalog))
            {
                SegmentExtractor.LoadFromCatalog(catalog, out inputConfigurations, out outputConfigurations);
            }
            else
            {
                SegmentExtractor.CalculateFromVariables(variablesData.AllVariables.Values, out inputConfigurations, out outputConfigurations);
            }
            // Both lists are handed over as they stand.
            ioConfigurations = new IOConfigurations(inputConfigurations, outputConfigurations);
            // Receives this while the constructor is still running, so only fields assigned above
            // are set at that point.
            segmentsData = new CatalogSegmentsData(this, ioConfigurations);
            usedLibraries = new List<string>(0);
            // If the catalog has no "TaskNames" property, the default null is used and TaskNames
            // returns null.
            taskNames = this.catalog.PropertiesRoot.GetValue("TaskNames", (IList<string>) null);
        }

        public event EventHandler TaskNamesChanged;

        public IMpConnectionData Variables
        {
            get { return variablesData; }
        }

        public IMpConnectionData Segments
        {
            get { return segmentsData; }
        }

        public IDictionary<string, IMpDataType> DataTypes
        {
            // Always null here, so callers must handle a missing data-type dictionary.
            get { return null; }
        }

        public IList<string> TaskNames
        {
            get { return taskNames; }
        }

        public IList<string> UsedLibraries
        {
            get { return usedLibraries; }
        }

        public IMpIOConfigurations IOConfiguration
        {
            get { return ioConfigurations; }
        }

        public IOptionDescription Catalog
        {
            get { return catalog; }
        }

        public ICommonResourceService2 ResourceService
        {
            get { return resourceService; }
        }
    }
}
