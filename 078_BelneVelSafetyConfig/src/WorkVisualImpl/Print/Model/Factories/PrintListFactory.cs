/*
 * Assembles the ordered rows of the safety configuration printout by calling the injected strategy
 * section by section on one shared list. Each strategy call appends to that list, so the call
 * order in Create is the order of sections in the report. When safe operation is off, the report
 * stops after the axis sections. Tools are added only when the data source reports the safe
 * operation option.
 */
namespace BelneVel.SafetyConfig.WorkVisualImpl.Print.Model.Factories
{
    using System;
    using System.Collections.Generic;
    using BelneVel.SafetyConfig.ViewModel.Interfaces;
    using BelneVel.SafetyConfig.SafeGridParameters;

    public class PrintListFactory : IPrintListFactory
    {
        private readonly ISafetyConfigBaseVM dataSource;
        private readonly IPrintListFactoryStrategy strategy;

        /// <summary>
        /// Both arguments are required. A null for either fails here with ArgumentNullException
        /// instead of later inside Create.
        /// </summary>
        public PrintListFactory(ISafetyConfigBaseVM dataSource, IPrintListFactoryStrategy strategy)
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

        /// <summary>
        /// Builds a fresh list on every call, so repeated calls return independent lists that
        /// reflect the data source's current values.
        /// </summary>
        public List<PrintItem> Create()
        {
            var list = new List<PrintItem>();

            // The data source is passed as an IServiceProvider only if it implements that
            // interface; otherwise null is passed. PrintListFactoryStrategy then prints its
            // not-available text for the project name.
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
                // Without safe operation the report ends here, after the sign-off fields.
                this.strategy.AddDocumentFinals(this.dataSource.ProjectData, ref list);
                return list;
            }

            this.strategy.AddMasteringParameter(this.dataSource.CommonData, ref list);
            this.strategy.AddCartesianVelocityMonitoring(this.dataSource.CommonData, ref list);
            this.strategy.AddCellConfiguration(this.dataSource.SpaceData, ref list);
            this.strategy.AddCellSpacePolygon(this.dataSource.SpaceData, ref list);
            this.strategy.AddMonitoringSpaces(this.dataSource.SpaceData, new RangeMonitoringParameter(this.dataSource.Resources), ref list);
            this.strategy.AddSafetyStop(this.dataSource.AxisData, ref list);
            // Tools need this second flag in addition to safe operation. When it is false, the
            // report goes straight from the safety stop section to the reference position.
            if (this.dataSource.SafeOperationOption)
            {
                this.strategy.AddTools(this.dataSource.ToolData, ref list);
            }

            this.strategy.AddReferencePosition(this.dataSource.AxisData, ref list);
            this.strategy.AddDocumentFinals(this.dataSource.ProjectData, ref list);
            return list;
        }
    }
}
