/*
 * Extends SafetyConfigBaseVMBase with fixed option and tab flags, enable flags derived from the
 * control's revision and the installed options, and routines that force parameter values to match
 * those options. Each public operation first asserts the Ok state and then works on the data
 * models (CommonData, MachineData, BrakeBeforeRestrictedAreasData, AxisData, SpaceData, ToolData).
 * UpdateAll builds these models lazily through the injected IDataModelBuilder and refreshes them
 * from the mediator's parameter access on later calls. Machine data import and comparison use a
 * disposable importer from the same builder and wrap unexpected exceptions in
 * SafetyConfigException. Save writes device management data and the mediator, then calls UpdateAll
 * and raises property notifications, while OnActivate runs CheckForParameterUpdates after base
 * activation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Security.Permissions;
using BelneVel.Atoms.Device;
using BelneVel.Common.Attributes;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.BusConfiguration;
using BelneVel.SafetyConfig.Common.Descriptions;
using BelneVel.SafetyConfig.SafetyProducts;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.ViewModel;
using BelneVel.SafetyConfig.ViewModel.CommonDataModel;
using BelneVel.SafetyConfig.ViewModel.Helpers;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.MachineDataModel;
using BelneVel.SafetyConfig.ViewModel.Model;

namespace BelneVel.SafetyConfig.ViewModel
{
    [UsesAutoNotify]
    public class SafetyConfigBaseVM82 : SafetyConfigBaseVMBase
    {
        /// <summary>
        /// UpdateAll and the machine data methods use this to create data models and importers;
        /// both constructors reject null, so it is set for the object's whole lifetime.
        /// </summary>
        private readonly IDataModelBuilder dataModelBuilder;

        /// <summary>
        /// Gives the base a new CommunicationInterface, a SoftwareOptionsParameter82 and a
        /// SopGlobalParameter built with null. The null check below runs only after the base
        /// constructor has already received the same dataModelBuilder argument.
        /// </summary>
        public SafetyConfigBaseVM82(ISafetyApplicationEnvironment safetyApplicationEnvironment,
            IDataModelBuilder dataModelBuilder,
            ISafetyPlausibilityEngineBuilder plausibilityEngineBuilder)
            : base(safetyApplicationEnvironment,
            dataModelBuilder,
            plausibilityEngineBuilder,
            new CommunicationInterface(),
            new SoftwareOptionsParameter82(),
            new SopGlobalParameter(null))
        {
            if (dataModelBuilder == null)
            {
                throw new ArgumentNullException("dataModelBuilder");
            }

            this.dataModelBuilder = dataModelBuilder;
        }

        /// <summary>
        /// For callers that already hold a mediator and a product service; unlike the public
        /// constructor it passes no CommunicationInterface to the base.
        /// </summary>
        protected SafetyConfigBaseVM82(
            ISafetyConfigMediator mediator,
            ISafetyProductService safetyProductService,
            IDataModelBuilder dataModelBuilder,
            ISafetyPlausibilityEngineBuilder plausibilityEngineBuilder)
            : base(
            mediator,
            safetyProductService,
            dataModelBuilder,
            plausibilityEngineBuilder,
            new SoftwareOptionsParameter82(),
            new SopGlobalParameter(null))
        {
            if (dataModelBuilder == null)
            {
                throw new ArgumentNullException("dataModelBuilder");
            }

            this.dataModelBuilder = dataModelBuilder;
        }

        /// <summary>
        /// Returns true when there is no control or no description, so the contactor stays enabled
        /// until a revision is known.
        /// </summary>
        public override bool PeripheralContactorEnabled
        {
            get
            {
                if (this.SafetyControl?.Description == null)
                {
                    return true;
                }

                // False only when all bits of the mask are set in Revision: 0x00070000 gives
                // false, while 0x00050000 ANDs to 0x00050000, which differs from the mask, so the
                // result is true.
                return (this.SafetyControl.Description.Revision & 0x00070000) != 0x00070000;
            }
        }

        /// <summary>
        /// Requires the safe operation permission on top of whatever the base getter decides; the
        /// attribute lists the two properties this value depends on.
        /// </summary>
        [PropertyDependsOn("HasSafeOperationPermission", "SafeOperationEnabled")]
        public override bool ReferencePosConfigEnabled
        {
            get
            {
                return this.HasSafeOperationPermission && base.ReferencePosConfigEnabled;
            }
        }

        /// <summary>
        /// Always false in this class, so in SetProductSpecificParameterValues the terms that
        /// combine it with other options reduce to the SafeOperationOption and
        /// SafeRangeMonitoringOption checks alone.
        /// </summary>
        public override bool SafeSingleBrakeOption
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Safe Operation takes precedence: if both SafeOperationInstalled and
        /// SafeRangeMonitoringInstalled are true, only the Safe Operation message is returned, and
        /// the default message appears only when neither is installed.
        /// </summary>
        [PropertyDependsOn("SafeOperationInstalled", "SafeRangeMonitoringInstalled")]
        public override string SafetyOptionInstalled
        {
            get
            {
                string option = string.Empty;

                if (this.SafeOperationInstalled)
                {
                    return ResourceAccess.GetMessage("SafetyFunctions_SafeOperation", option);
                }

                if (this.SafeRangeMonitoringInstalled)
                {
                    return ResourceAccess.GetMessage("SafetyFunctions_SafeRangeMonitoring", option);
                }

                return ResourceAccess.GetMessage("SafetyFunctions_Default");
            }
        }

        /// <summary>
        /// Both tab flags are constant false here, so these tabs are not offered for this
        /// configuration.
        /// </summary>
        public override bool ShowMonitoringSpacesTab
        {
            get
            {
                return false;
            }
        }

        public override bool ShowReferencePositionTab
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Same gating as ReferencePosConfigEnabled: the permission and the base result must both
        /// be true.
        /// </summary>
        [PropertyDependsOn("HasSafeOperationPermission", "SafeOperationEnabled")]
        public override bool SpaceConfigEnabled
        {
            get
            {
                return this.HasSafeOperationPermission && base.SpaceConfigEnabled;
            }
        }

        /// <summary>
        /// Every public operation below starts by calling this with SafetyConfigState.Ok,
        /// delegating the check to State.Assert.
        /// </summary>
        [ExcludeFromAutomaticTest]
        public override void AssertViewModelState(SafetyConfigState expectedState)
        {
            this.State.Assert(expectedState);
        }

        /// <summary>
        /// Reads this.AxisData.Axes, so AxisData must already be built when this runs, or the loop
        /// throws a NullReferenceException.
        /// </summary>
        [ExcludeFromAutomaticTest]
        public override void CheckForParameterUpdates()
        {
            this.AssertViewModelState(SafetyConfigState.Ok);

            IList<ILocalizedMessage> resultList = new List<ILocalizedMessage>();
            foreach (ISafetyAxis axis in this.AxisData.Axes)
            {
                // An axis qualifies only with a drive id greater than zero, a coupling value equal
                // to 66 and safety stop enabled; all other axes are left unchanged.
                if (axis.DriveId != null && axis.DriveId.Value > 0)
                {
                    if (axis.Coupling != null && axis.Coupling.Value == 66)
                    {
                        if (axis.IsSafetyStopEnabled)
                        {
                            // Each of the six group flags is cleared only if the parameter exists
                            // and is currently true, so values that are already false are not
                            // written again.
                            if (axis.MonitorSafetyStopAxisGroup1 != null && axis.MonitorSafetyStopAxisGroup1.CurrentBoolValue)
                            {
                                axis.MonitorSafetyStopAxisGroup1.CurrentBoolValue = false;
                            }

                            if (axis.MonitorSafetyStopAxisGroup2 != null && axis.MonitorSafetyStopAxisGroup2.CurrentBoolValue)
                            {
                                axis.MonitorSafetyStopAxisGroup2.CurrentBoolValue = false;
                            }

                            if (axis.MonitorSafetyStopAxisGroup3 != null && axis.MonitorSafetyStopAxisGroup3.CurrentBoolValue)
                            {
                                axis.MonitorSafetyStopAxisGroup3.CurrentBoolValue = false;
                            }

                            if (axis.MonitorSafetyStopAxisGroup4 != null && axis.MonitorSafetyStopAxisGroup4.CurrentBoolValue)
                            {
                                axis.MonitorSafetyStopAxisGroup4.CurrentBoolValue = false;
                            }

                            if (axis.MonitorSafetyStopAxisGroup5 != null && axis.MonitorSafetyStopAxisGroup5.CurrentBoolValue)
                            {
                                axis.MonitorSafetyStopAxisGroup5.CurrentBoolValue = false;
                            }

                            if (axis.MonitorSafetyStopAxisGroup6 != null && axis.MonitorSafetyStopAxisGroup6.CurrentBoolValue)
                            {
                                axis.MonitorSafetyStopAxisGroup6.CurrentBoolValue = false;
                            }

                            // One entry per qualifying axis, keyed by the drive id in invariant
                            // culture, for example "3" for drive 3; it is added even when none of
                            // the six flags was set.
                            resultList.Add(new ParameterUpdateData("SafetyConfigCouplingSafetyStopRemove", axis.DriveId.Value.ToString(CultureInfo.InvariantCulture)));
                        }
                    }
                }
            }

            // Replaces the previous result outright, so an empty list means no axis qualified on
            // this pass.
            this.ParameterUpdateResult = resultList;
        }

        /// <summary>
        /// Builds a kernel system provider and a bus description parser from the device controller,
        /// hands them with the machine and mediator data to an importer, and publishes its
        /// comparison list as ParameterCompareResult.
        /// </summary>
        [ExcludeFromAutomaticTest]
        public override void CompareMachineData(string dataDirectory, string configDirectory)
        {
            this.AssertViewModelState(SafetyConfigState.Ok);

            try
            {
                IKernelSystemProvider kernelSystemProvider = SafetyConfigBaseVM82.CreateKernelSystemProvider(
                    this.DeviceController);
                IBusDescriptionParser busDescriptionParser = SafetyConfigBaseVM82.CreateBusDescriptionParser(
                    this.SafetyApplicationEnvironment,
                    this.DeviceController);
                // The using block disposes the importer even when Compare throws.
                using (IMachineDataImporter machineDataImporter = this.dataModelBuilder.CreateMachineDataImporter(
                    dataDirectory,
                    configDirectory,
                    kernelSystemProvider,
                    busDescriptionParser,
                    this.DeviceController,
                    this.MachineData,
                    this.Mediator.Data))
                {
                    IList<ParameterCompareData> compareResult = machineDataImporter.Compare();
                    this.ParameterCompareResult = compareResult;
                }
            }
            catch (SafetyConfigException)
            {
                // pass all safety config related exceptions
                throw;
            }
            catch (Exception ex)
            {
                // Any non-SafetyConfigException is traced and wrapped as MadaCompareFailed with
                // the original as inner exception, so callers only need to handle
                // SafetyConfigException.
                SCHelpers.Trace.WriteException(ex, true);
                throw new SafetyConfigException(SafetyConfigExceptionType.MadaCompareFailed, ex);
            }
        }

        /// <summary>
        /// Same importer setup as CompareMachineData, but it calls DoImport and records the import
        /// in the project data afterwards.
        /// </summary>
        [ExcludeFromAutomaticTest]
        public override void ImportMachineData(string dataDirectory, string configDirectory)
        {
            this.AssertViewModelState(SafetyConfigState.Ok);

            try
            {
                IKernelSystemProvider kernelSystemProvider = SafetyConfigBaseVM82.CreateKernelSystemProvider(
                    this.DeviceController);
                IBusDescriptionParser busDescriptionParser = SafetyConfigBaseVM82.CreateBusDescriptionParser(
                    this.SafetyApplicationEnvironment,
                    this.DeviceController);
                using (IMachineDataImporter machineDataImporter = this.dataModelBuilder.CreateMachineDataImporter(
                    dataDirectory,
                    configDirectory,
                    kernelSystemProvider,
                    busDescriptionParser,
                    this.DeviceController,
                    this.MachineData,
                    this.Mediator.Data))
                {
                    machineDataImporter.DoImport();
                }
            }
            catch (SafetyConfigException)
            {
                // pass all safety config related exceptions
                throw;
            }
            catch (Exception ex)
            {
                SCHelpers.Trace.WriteException(ex, true);
                // Wrapped as MadaImportFailed; rethrowing here also skips the timestamp and change
                // log update below.
                throw new SafetyConfigException(SafetyConfigExceptionType.MadaImportFailed, ex);
            }

            // set importing data set of MADA
            this.ProjectData.MachineDataLastModified = DateTime.Now;
            // Reached only after DoImport returns without an exception, so the timestamp and the
            // change log entry mark successful imports only.
            this.ProjectData.ChangeLog.Add("ChangeLog_MachineDataUpdated");
        }

        /// <summary>
        /// Returns false instead of throwing when a SafetyConfigException occurs during saving;
        /// other exception types propagate to the caller.
        /// </summary>
        [ExcludeFromAutomaticTest]
        public override bool Save()
        {
            this.AssertViewModelState(SafetyConfigState.Ok);

            try
            {
                SCHelpers.Trace.WriteLine(TraceEventType.Information, "Saving safety configuration...");

                // The change log entry is added before the data is written, so it becomes part of
                // what is saved.
                this.AddChangeLogEntry("ChangeLog_ConfigurationSaved");
                this.DeviceManagementData.SaveChanges(false);
                this.Mediator.Save();
                // Refreshes all data models without reloading values but with resetChanges true,
                // clearing the change state after a save.
                this.UpdateAll(false, true);
                this.FirePropertyChanged("ProjectData");
                this.FirePropertyChanged("SafeOperationEnabled");
                this.collectionView = null; // the collection view of the log entries must be initialized again
                this.FirePropertyChanged("ChangeLogEntriesView");
            }
            catch (SafetyConfigException ex)
            {
                // The exception's message key goes into the change log, and listeners are notified
                // through the event instead of a throw.
                this.AddChangeLogEntry(ex.MessageKey);
                this.RaiseSafetyConfigExceptionEvent(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Forces parameter values to match the installed options: global flags first, then axis
        /// monitoring and monitoring spaces, then tool activation.
        /// </summary>
        [ExcludeFromAutomaticTest]
        public override void SetProductSpecificParameterValues()
        {
            this.AssertViewModelState(SafetyConfigState.Ok);
            SCHelpers.TraceVerbose("Set product specific parameter values.");

            // disable Safe Operation option if it is not installed
            if (!this.SafeOperationOption
                && !this.SafeRangeMonitoringOption
                && !this.SafeSingleBrakeOption)
            {
                // Each SetValue result gates its verbose trace, so a line is logged only when the
                // call returns true; this branch runs only when no option is installed.
                if (this.CommonData.SafeOperationEnabled.SetValue(false))
                {
                    SCHelpers.TraceVerbose(" - Set \"{0}\" to {1}.", "SafeOperationEnabled", false);
                }
            }

            // enable cartesian velocity observation if Safe Operation is installed
            if (this.CommonData.ReducedCartesianVelocityEnabled.SetValue(this.SafeOperationOption))
            {
                // Cartesian velocity observation follows SafeOperationOption exactly, so it is
                // switched off again when that option is absent.
                SCHelpers.TraceVerbose(" - Set \"{0}\" to {1}.", "ReducedCartesianVelocityEnabled", this.SafeOperationOption);
            }

            // enable velocity monitoring if Safe Operation or Safe Range Monitoring is installed
            if (this.AxisData.ReducedVelocityEnabled.SetValue(this.SafeOperationOption || this.SafeRangeMonitoringOption))
            {
                SCHelpers.TraceVerbose(" - Set \"{0}\" to {1}.", "ReducedVelocityEnabled", this.SafeOperationOption || this.SafeRangeMonitoringOption);
            }

            // enable safety stop if Safe Operation or Safe Operation Basic is installed
            if (this.AxisData.SafetyStopEnabled.SetValue(this.SafeOperationOption || this.SafeSingleBrakeOption))
            {
                // Because SafeSingleBrakeOption is false in this class, safety stop ends up equal
                // to SafeOperationOption.
                SCHelpers.TraceVerbose(" - Set \"{0}\" to {1}.", "SafetyStopEnabled", this.SafeOperationOption || this.SafeSingleBrakeOption);
            }

            // cell monitoring is only possible if Safe Operation is installed
            if (this.SpaceData.CellSpaceMonitoringEnabled.SetValue(this.SafeOperationOption))
            {
                // Cell space monitoring is tied to SafeOperationOption alone, not to Safe Range
                // Monitoring.
                SCHelpers.TraceVerbose(" - Set \"{0}\" to {1}.", "CellSpaceMonitoringEnabled", this.SafeOperationOption);
            }

            // Built with null and used only to read the disabled marker values for maximum
            // velocity and space activation.
            RangeMonitoringParameter rangeMonitoringParameter = new RangeMonitoringParameter(null);

            // disable axis monitoring if Safe Range Monitoring is installed
            if (this.SafeRangeMonitoringOption)
            {
                // The Safe Range Monitoring branch is checked first, so it also applies when Safe
                // Operation is installed as well.
                foreach (ISafetyAxis axis in this.AxisData.Axes)
                {
                    // Axis monitoring is cleared directly without a trace line, unlike the other
                    // changes in this method.
                    if (axis.MonitoringEnabled.CurrentBoolValue)
                    {
                        axis.MonitoringEnabled.CurrentBoolValue = false;
                    }
                }

                foreach (ISafetyMonitoringSpace space in this.SpaceData.MonitoringSpaces)
                {
                    // disable maximum velocity monitoring
                    if (space.MaximumVelocityValidIf.SetValue(rangeMonitoringParameter.DisabledMaximumVelocity))
                    {
                        // Every space gets the disabled maximum velocity, whatever its range type.
                        SCHelpers.TraceVerbose(" - Set maximum velocity of space {0} to disabled maximum velocity value.", space.Name);
                    }

                    // disable space monitoring which is not an axis space
                    if (space.RangeType.Value != space.AxisSpaceType)
                    {
                        // A space that is not an axis space is converted to the axis space type
                        // and deactivated; spaces already of axis type keep their activation.
                        if (space.RangeType.SetValue(space.AxisSpaceType))
                        {
                            SCHelpers.TraceVerbose(" - Set range type of space {0} to axis space.", space.Name);
                        }

                        if (space.Activation.SetValue(rangeMonitoringParameter.DisabledSpaceValue))
                        {
                            SCHelpers.TraceVerbose(" - Set activation of space {0} to disabled because it is not an axis space.", space.Name);
                        }
                    }
                }
            }
            else if (!this.SafeOperationOption)
            {
                // disable space monitoring
                foreach (ISafetyMonitoringSpace space in this.SpaceData.MonitoringSpaces)
                {
                    // Reached only when neither option is installed: every space is deactivated
                    // and range types stay as they are; with Safe Operation but no Safe Range
                    // Monitoring, spaces are left unchanged.
                    if (space.Activation.SetValue(rangeMonitoringParameter.DisabledSpaceValue))
                    {
                        SCHelpers.TraceVerbose(" - Set activation of space {0} to disabled.", space.Name);
                    }
                }
            }

            // Counts tools in enumeration order, so only the first tool in ToolData.Tools counts
            // as tool No. 0.
            int toolCount = 0;
            foreach (ISafetyTool tool in this.ToolData.Tools)
            {
                // With Safe Range Monitoring only, tool 0 is activated and tools 1 and up are
                // deactivated; with Safe Operation, tool 0 is activated and the others are left
                // unchanged; with neither, every tool including tool 0 is deactivated.
                if ((this.SafeOperationOption || this.SafeRangeMonitoringOption) && toolCount == 0)
                {
                    // activate tool No. 0 of every robot if Safe Operation or Safe Range Monitoring is installed
                    if (tool.Activation.SetValue(true))
                    {
                        SCHelpers.TraceVerbose(" - Set activation of tool {0} to enabled.", tool.Name);
                    }
                }
                else if (!this.SafeOperationOption)
                {
                    // other tools must be deactivated if Safe Operation is not installed
                    if (tool.Activation.SetValue(false))
                    {
                        SCHelpers.TraceVerbose(" - Set activation of tool {0} to disabled.", tool.Name);
                    }
                }

                // Incremented for every tool, whichever branch ran, so the first branch can apply
                // to the first tool only.
                toolCount++;
            }
        }

        [ExcludeFromAutomaticTest]
        public override void SynchronizeMasterSlaves()
        {
            // nothing to do here (eg no master-slave-configuration)
            this.AssertViewModelState(SafetyConfigState.Ok);
        }

        protected override CurrentConfigurationDataBase CreateCurrentConfigurationData()
        {
            // Supplies the configuration data variant bound to this view model instance.
            return new CurrentConfigurationData82(this);
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            // Runs after base activation has finished, and it needs AxisData to be built by then
            // because the axis loop reads it.
            this.CheckForParameterUpdates();
        }

        protected override void SubscribeDeviceControllerServices()
        {
            // nothing to do here
        }
        
        /// <summary>
        /// On the first call each model is created through dataModelBuilder and announced with a
        /// property change; on later calls each existing model is refreshed from the mediator with
        /// the given reloadValues and resetChanges flags.
        /// </summary>
        protected override void UpdateAll(bool reloadValues, bool resetChanges)
        {
            // Change logging is off while the models are built or refreshed, so these value
            // updates are not logged as user changes.
            this.Mediator.ParameterAccess.LogChanges = false;

            if (this.CommonData == null)
            {
                IDeviceController deviceController = this.Mediator.DeviceController;
                this.CommonData = this.dataModelBuilder.BuildCommonParamData(this, this.Mediator, deviceController);
                // The handler is attached only when CommonData is first created, so repeated
                // UpdateAll calls do not subscribe it twice.
                this.CommonData.SafeOperationEnabled.ValueChanged += this.OnSafeOperationEnabledValueChanged;
                this.FirePropertyChanged("CommonData");
            }
            else
            {
                this.CommonData.UpdateParameterObject(this.Mediator.ParameterAccess, this.Mediator.Data, reloadValues, resetChanges);
            }

            if (this.MachineData == null)
            {
                ISafetyConfigMediator mediator = this.Mediator;
                this.MachineData = this.dataModelBuilder.BuildMachineData(this, mediator);
                this.FirePropertyChanged("MachineData");
            }
            else
            {
                this.MachineData.UpdateParameterObject(this.Mediator.ParameterAccess, this.Mediator.Data, reloadValues, resetChanges);
            }

            if (this.BrakeBeforeRestrictedAreasData == null)
            {
                this.BrakeBeforeRestrictedAreasData = this.dataModelBuilder.BuildBrakeBeforeRestrictedAreasData(this, this.Mediator);
                this.FirePropertyChanged("BrakeBeforeRestrictedAreasData");
            }
            else
            {
                this.BrakeBeforeRestrictedAreasData.UpdateParameterObject(this.Mediator.ParameterAccess, this.Mediator.Data, reloadValues, resetChanges);
            }

            if (this.AxisData == null)
            {
                ISafetyConfigMediator mediator = this.Mediator;
                // Axis data is the only model besides CommonData whose builder also takes the
                // device controller, here read from the mediator.
                this.AxisData = this.dataModelBuilder.BuildAxisData(this, mediator, mediator.DeviceController);
                this.FirePropertyChanged("AxisData");
            }
            else
            {
                this.AxisData.UpdateParameterObject(this.Mediator.ParameterAccess, this.Mediator.Data, reloadValues, resetChanges);
            }

            if (this.SpaceData == null)
            {
                this.SpaceData = this.dataModelBuilder.BuildSpaceData(this, this.Mediator);
                this.FirePropertyChanged("SpaceData");
            }
            else
            {
                this.SpaceData.UpdateParameterObject(this.Mediator.ParameterAccess, this.Mediator.Data, reloadValues, resetChanges);
            }

            if (this.ToolData == null)
            {
                this.ToolData = this.dataModelBuilder.BuildToolData(this, this.Mediator);
                this.FirePropertyChanged("ToolData");
            }
            else
            {
                this.ToolData.UpdateParameterObject(this.Mediator.ParameterAccess, this.Mediator.Data, reloadValues, resetChanges);
            }

            // Logging is switched back on only after all six models are done; an exception thrown
            // earlier in this method would skip this line.
            this.Mediator.ParameterAccess.LogChanges = true;

            // Raised once at the end, after every model is built or refreshed, so listeners see a
            // consistent set of values.
            this.FirePropertyChanged("ValuesChanged");
        }
    }
}
