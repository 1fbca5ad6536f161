/*
 * Builds the print list the same way as PrintListFactory, but through an
 * IPrintListFactoryStrategy85 strategy that adds a section on braking before restricted areas.
 * Sections are appended to one shared list in the order of the calls in Create. When safe
 * operation is off, the report ends after the axis sections with only the closing fields. Tools
 * again depend on the safe operation option.
 */
namespace BelneVel.SafetyConfig.WorkVisualImpl.Print.Model.Factories
{
    using BelneVel.SafetyConfig.SafeGridParameters;
    using BelneVel.SafetyConfig.ViewModel.Interfaces;
    using System;
    using System.Collections.Generic;

    public class PrintListFactoryWithRestrictedAreas : IPrintListFactory
    {
        private readonly ISafetyConfigBaseVM dataSource;
        private readonly IPrintListFactoryStrategy85 strategy;

        /// <summary>
        /// Null arguments are rejected with ArgumentNullException at construction, so Create can
        /// use both fields without checks.
        /// </summary>
        public PrintListFactoryWithRestrictedAreas(ISafetyConfigBaseVM dataSource, IPrintListFactoryStrategy85 strategy)
        {
            if (dataSource == null)
            {
                throw new ArgumentNullException("dataSource");
            }
            if (strategy == null)
            {
                throw new ArgumentNullException("strategy");
            }
            this.strategy = strategy;
            this.dataSource = dataSource;
        }

        public List<PrintItem> Create()
        {
            var list = new List<PrintItem>();
            // The data source is cast with as, so the strategy receives null when the view model
            // does not implement IServiceProvider.
            this.strategy.AddGeneralProjectInformation(this.dataSource as IServiceProvider, dataSource, ref list);
            this.strategy.AddSafetyConfigData(this.dataSource.ProjectData, ref list);
            this.strategy.AddHardwareOptions(this.dataSource.CommonData, ref list);
            this.strategy.AddGlobalParameters(this.dataSource.CommonData, ref list);
            this.strategy.AddMachineData(this.dataSource.MachineData, ref list);
            this.strategy.AddAxisMonitoring(this.dataSource.AxisData, ref list);
            this.strategy.AddAxisMonitoringData(dataSource.AxisData, ref list);

            // Safe operation data
            if (!dataSource.CommonData.SafeOperationEnabled.CurrentBoolValue)
            {
                // Without safe operation the report ends here, after the sign-off fields; no
                // braking data is printed.
                this.strategy.AddDocumentFinals(this.dataSource.ProjectData, ref list);
                return list;
            }
            this.strategy.AddMasteringParameter(this.dataSource.CommonData, ref list);
            this.strategy.AddCartesianVelocityMonitoring(this.dataSource.CommonData, ref list);
            this.strategy.AddCellConfiguration(this.dataSource.SpaceData, ref list);
            this.strategy.AddCellSpacePolygon(this.dataSource.SpaceData, ref list);
            this.strategy.AddMonitoringSpaces(this.dataSource.SpaceData, new RangeMonitoringParameter(this.dataSource.Resources), ref list);
            this.strategy.AddSafetyStop(this.dataSource.AxisData, ref list);
            // Tools need the safe operation option in addition to safe operation being enabled.
            if (this.dataSource.SafeOperationOption)
            {
                this.strategy.AddTools(this.dataSource.ToolData, ref list);
            }
            // This extra section takes both the restricted area braking data and the axis data. It
            // sits after tools and before the reference position, so it is reached only with safe
            // operation on.
            this.strategy.AddBrakingBeforeParameter(this.dataSource.BrakeBeforeRestrictedAreasData, this.dataSource.AxisData, ref list);
            this.strategy.AddReferencePosition(this.dataSource.AxisData, ref list);
            this.strategy.AddDocumentFinals(this.dataSource.ProjectData, ref list);
            return list;
        }
    }
}
