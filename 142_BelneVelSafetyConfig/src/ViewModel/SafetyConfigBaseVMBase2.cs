/*
 * Extends the safety configuration view model base with a data model builder that constructs and
 * refreshes the parameter data objects, and adds machine-data import, comparison and
 * reset-to-defaults operations. UpdateAll is the central step. On its first run it builds the
 * common, machine, brake-before-restricted-areas, axis, space and tool data through
 * DataModelBuilder, hooks change handlers and raises property notifications. On later runs it
 * refreshes the existing objects from the mediator's parameter access and data. Import and compare
 * both build a machine data importer from a kernel system provider and a bus description parser
 * for the current device controller; import then rearranges axes to drives and runs UpdateAll.
 * Reset puts every data object back to defaults, skipping machine data values, clears drive
 * numbers and then reapplies controller and product specific values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.BusConfiguration;
using BelneVel.SafetyConfig.Common.Descriptions;
using static BelneVel.SafetyConfig.Common.SCHelpers;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.Parameters;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.SafetyProducts;
using BelneVel.SafetyConfig.ViewModel.AxisMonitoringModel;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.MachineDataModel;
using BelneVel.SafetyConfig.ViewModel.Model;
using BelneVel.SafetyConfig.ViewModel.SpaceMonitoringModel;

namespace BelneVel.SafetyConfig.ViewModel
{
    /// <summary>
    /// SafetyConfig.ViewModel
    /// </summary>
    public abstract class SafetyConfigBaseVMBase2 : SafetyConfigBaseVMBase, IDataModelFactoryProvider
    {
        #region Constructors

        /// <summary>
        /// Both constructors pass new SoftwareOptionsParameter83 and SopGlobalParameter instances
        /// to the base; this overload also takes the communication interface that
        /// PeripheralContactorEnabled queries.
        /// </summary>
        protected SafetyConfigBaseVMBase2(ISafetyApplicationEnvironment safetyApplicationEnvironment,
            IDataModelBuilder dataModelBuilder, ISafetyPlausibilityEngineBuilder plausibilityEngineBuilder,
            ICommunicationInterface communicationInterface)
            : base(safetyApplicationEnvironment, dataModelBuilder, plausibilityEngineBuilder, communicationInterface,
                new SoftwareOptionsParameter83(), new SopGlobalParameter(null))
        {
            // The base constructor receives dataModelBuilder before this check runs; the guard
            // ensures the DataModelBuilder property is never null once construction completes.
            if (dataModelBuilder == null)
            {
                throw new ArgumentNullException(nameof(dataModelBuilder));
            }

            this.DataModelBuilder = dataModelBuilder;
        }

        /// <summary>
        /// Primarily for storing the safety configuration directly in the database.
        /// </summary>
        protected SafetyConfigBaseVMBase2(ISafetyConfigMediator mediator,
            ISafetyProductService safetyProductService, IDataModelBuilder dataModelBuilder,
            ISafetyPlausibilityEngineBuilder plausibilityEngineBuilder)
            : base(mediator, safetyProductService, dataModelBuilder, plausibilityEngineBuilder, new SoftwareOptionsParameter83(),
                new SopGlobalParameter(null))
        {
            // Same guard as the other constructor; this overload takes a mediator and a safety
            // product service instead of an environment and a communication interface.
            if (dataModelBuilder == null)
            {
                throw new ArgumentNullException(nameof(dataModelBuilder));
            }

            this.DataModelBuilder = dataModelBuilder;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Resolved datamodel builder
        /// </summary>
        public IDataModelBuilder DataModelBuilder { get; }

        #endregion

        #region Overrides

        /// <inherit/>
        public override bool PeripheralContactorEnabled
        {
            get
            {
                // Controller subtypes TwinCAT_RSv20 and SIM_C905STD always report no peripheral
                // contactor, whatever devices exist; a null DeviceController skips the subtype
                // check.
                if (DeviceController != null && DeviceControllerTypeParser.GetControllerSubtype(DeviceController) is ControllerSubtype.TwinCAT_RSv20 or ControllerSubtype.SIM_C905STD)
                {
                    return false;
                }

                // For every other case the answer is whether the communication interface finds a
                // device for the peripheral contactor on this controller.
                return this.communicationInterface.ExistsDeviceForPeripheralContactor(DeviceController);
            }
        }

        /// <inherit/>
        [ExcludeFromAutomaticTest]
        public override void CompareMachineData(string dataDirectory, string configDirectory)
        {
            // Comparing is only allowed while the view model is in the Ok state.
            AssertViewModelState(SafetyConfigState.Ok);

            try
            {
                IKernelSystemProvider kernelSystemProvider = CreateKernelSystemProvider(DeviceController);
                IBusDescriptionParser busDescriptionParser = CreateBusDescriptionParser(this.SafetyApplicationEnvironment, DeviceController);
                // The importer works over both directories, the current MachineData and
                // Mediator.Data, and is disposed when the block ends, including on failure.
                using (IMachineDataImporter dataImporter = DataModelBuilder.CreateMachineDataImporter(dataDirectory, configDirectory, kernelSystemProvider, busDescriptionParser, DeviceController, MachineData, Mediator.Data))
                {
                    // Importer differences come first, followed by the axis position checks; for
                    // example, 3 parameter differences and 1 axis result give a list of 4 entries.
                    List<ParameterCompareData> compareResult = new List<ParameterCompareData>(dataImporter.Compare());
                    compareResult.AddRange(CheckAxesPositions());

                    // ParameterCompareResult is replaced only after both steps succeed, so an
                    // exception leaves the previous result in place.
                    ParameterCompareResult = compareResult;
                }
            }
            catch (SafetyConfigException)
            {
                // re-throw if already wrapped
                throw;
            }
            catch (Exception e)
            {
                // Any other exception is traced and wrapped as MadaCompareFailed with the original
                // as inner exception; a SafetyConfigException passes through above so it is not
                // wrapped twice.
                SCHelpers.Trace.WriteException(e, true);
                throw new SafetyConfigException(SafetyConfigExceptionType.MadaCompareFailed, e);
            }
        }

        [ExcludeFromAutomaticTest]
        public override void ImportMachineData(string dataDirectory, string configDirectory)
        {
            // Importing also requires the Ok state.
            AssertViewModelState(SafetyConfigState.Ok);

            try
            {
                IKernelSystemProvider kernelSystemProvider = CreateKernelSystemProvider(DeviceController);
                IBusDescriptionParser busDescriptionParser = CreateBusDescriptionParser(this.SafetyApplicationEnvironment, DeviceController);
                using (IMachineDataImporter dataImporter = DataModelBuilder.CreateMachineDataImporter(dataDirectory, configDirectory, kernelSystemProvider, busDescriptionParser, DeviceController, MachineData, Mediator.Data))
                {
                    // Imported values are written into the model before the importer is disposed,
                    // and before axis positions are updated below.
                    dataImporter.DoImport();
                }

                // Axes are reassigned to the current drives after the import; this also builds or
                // refreshes all data objects through UpdateAll.
                UpdateAxesPositions();

                // MachineData gets one more refresh without reloading and without clearing change
                // status, but only when it implements IParameterDataObject.
                if (this.MachineData is IParameterDataObject)
                {
                    ((IParameterDataObject)this.MachineData).UpdateParameterObject(Mediator.ParameterAccess, Mediator.Data, false, false);
                }
            }
            catch (SafetyConfigException)
            {
                // re-throw if already wrapped
                throw;
            }
            catch (Exception e)
            {
                // Import failures are traced and wrapped as MadaImportFailed, in the same way as
                // compare failures.
                SCHelpers.Trace.WriteException(e, true);
                throw new SafetyConfigException(SafetyConfigExceptionType.MadaImportFailed, e);
            }

            ((SafetyConfigData)ProjectData).MachineDataLastModified = DateTime.Now;
            // Reached only when the import succeeded, because every exception leaves the method
            // first; the change log entry follows the modification time set just above.
            ProjectData.ChangeLog.Add("ChangeLog_MachineDataUpdated");
        }

        /// <inherit/>
        [ExcludeFromAutomaticTest]
        public override void ResetAllToDefaults()
        {
            // Reset requires the Ok state as well.
            AssertViewModelState(SafetyConfigState.Ok);

            // The change log entry is written before any value is reset.
            AddChangeLogEntry("ChangeLog_ResetAllToDefaults");

            // Each of the five data objects is reset with MachineData.Values as the exclusion
            // list, so the current machine data values are not reset.
            SafetyConfigResetter.ResetParameterObjectToDefaults(Mediator, (ParameterDataObject)CommonData, MachineData.Values);
            SafetyConfigResetter.ResetParameterObjectToDefaults(Mediator, (ParameterDataObject)AxisData, MachineData.Values);
            SafetyConfigResetter.ResetParameterObjectToDefaults(Mediator, (ParameterDataObject)SpaceData, MachineData.Values);
            SafetyConfigResetter.ResetParameterObjectToDefaults(Mediator, (ParameterDataObject)ToolData, MachineData.Values);
            SafetyConfigResetter.ResetParameterObjectToDefaults(Mediator, (ParameterDataObject)BrakeBeforeRestrictedAreasData, MachineData.Values);

            // Sets the used drive number of every safety drive on the controller to 0.
            SafetyConfigResetter.ResetAllUsedDriveNumbers(CreateAtomsElementAccess(Mediator.DeviceController), Mediator.DeviceController);

            // The controller and product specific values are applied last, after the generic
            // defaults have been set.
            ForceControllerSpecificParameterValues();
            SetControllerSpecificDefaultValues();
            SetProductSpecificParameterValues();
        }

        /// <summary>
        /// Creates atoms element access service
        /// </summary>
        internal virtual AtomsElementAccess CreateAtomsElementAccess(IDeviceController deviceController)
        {
            // Internal virtual, so derived types can provide a different element access; by
            // default it is built from the controller's machine data services.
            return new AtomsElementAccess(SafetyMachineDataService.GetMadaServices(deviceController), deviceController);
        }

        internal void UpdateAxesPositions()
        {
            try
            {
                // Master-slave sync is switched off while axes move between drives and the model
                // updates; the finally block clears the flag again even if a step throws.
                this.disableMasterSlaveSync = true;

                IList<ISafetyDrive> safetyDrives = CreateAtomsElementAccess(Mediator.DeviceController).GetAllSafetyDrives();
                AxisPositionUpdater.RearrangeAxesToDrives(AxisData, SpaceData, safetyDrives);

                // Refreshes without reloading from the database and keeps the change status of
                // values.
                UpdateAll(false, false);
            }
            finally
            {
                this.disableMasterSlaveSync = false;
            }
        }

        /// <summary>
        /// Called when the value of CommonData.MasteringType was changed.
        /// </summary>
        protected virtual void OnMasteringTypeValueChanged(object sender, EventArgs e) {}

        /// <inheritdoc/>
        protected override void UpdateAll(bool reloadValues, bool resetChanges)
        {
            // The whole update, including the timing trace, runs inside a trace bracket that
            // closes when the block ends.
            using (CreateBracket("Update all safety parameters"))
            {
                TraceVerbose("Parameters: reloadValues={0}, resetChanges={1}",
                    reloadValues, resetChanges);

                // The global stopwatch and the reset counter measure how many SafeGrid values this
                // update reads and how long that takes, reported at the end.
                System.Diagnostics.Stopwatch sw =
                    GetGlobalStopwatch("SafeGridValueAccess.GetSafeGridValue", true, false);

                ResetGlobalCounter("SafeGridValueAccess.GetSafeGridValue.Counter");

                // Change logging on parameter access stays off while objects are built or
                // refreshed and is turned back on only after device management data is updated.
                Mediator.ParameterAccess.LogChanges = false;

                // CommonData is handled first because the axis view models built below are created
                // from it.
                if (CommonData == null)
                {
                    IDeviceController deviceController = Mediator.DeviceController;
                    CommonData = DataModelBuilder.BuildCommonParamData(this, Mediator, deviceController);
                    // SafeOperationEnabled is subscribed unconditionally; MasteringType is
                    // subscribed only when present.
                    CommonData.SafeOperationEnabled.ValueChanged += OnSafeOperationEnabledValueChanged;

                    if (CommonData.MasteringType != null)
                    {
                        CommonData.MasteringType.ValueChanged += OnMasteringTypeValueChanged;
                    }

                    // Property notifications are raised only when a data object is newly built,
                    // not on refresh.
                    FirePropertyChanged(nameof(CommonData));
                }
                else
                {
                    ((ParameterDataObject)CommonData).UpdateParameterObject(Mediator.ParameterAccess, Mediator.Data, reloadValues, resetChanges);
                }

                if (MachineData == null)
                {
                    ISafetyConfigMediator mediator = Mediator;
                    MachineData = DataModelBuilder.BuildMachineData(this, mediator);
                    FirePropertyChanged(nameof(MachineData));
                }
                else
                {
                    ((ParameterDataObject)MachineData).UpdateParameterObject(Mediator.ParameterAccess, Mediator.Data, reloadValues, resetChanges);
                }

                if (BrakeBeforeRestrictedAreasData == null)
                {
                    BrakeBeforeRestrictedAreasData = DataModelBuilder.BuildBrakeBeforeRestrictedAreasData(this, Mediator);
                    FirePropertyChanged(nameof(BrakeBeforeRestrictedAreasData));
                }
                else
                {
                    ((ParameterDataObject)BrakeBeforeRestrictedAreasData).UpdateParameterObject(Mediator.ParameterAccess, Mediator.Data, reloadValues, resetChanges);
                }

                // When the built AxisData is an AxisMonitoring, its view models are created from
                // the CommonData prepared above; other types skip this step.
                if (AxisData == null)
                {
                    ISafetyConfigMediator mediator = Mediator;
                    AxisData = DataModelBuilder.BuildAxisData(this, mediator, mediator.DeviceController);
                    (AxisData as BelneVel.SafetyConfig.ViewModel.AxisMonitoringModel.AxisMonitoring)?.CreateViewModels(CommonData);
                    FirePropertyChanged(nameof(AxisData));
                }
                else
                {
                    ((ParameterDataObject)AxisData).UpdateParameterObject(Mediator.ParameterAccess, Mediator.Data, reloadValues, resetChanges);
                }

                if (SpaceData == null)
                {
                    SpaceData = DataModelBuilder.BuildSpaceData(this, Mediator);
                    // Axis view models are created only for spaces of type MonitoringSpace, and
                    // only on first build; OfType skips any other entries.
                    foreach (MonitoringSpace monitoringSpace in SpaceData.MonitoringSpaces.OfType<MonitoringSpace>())
                    {
                        monitoringSpace.CreateAxisViewmodels();
                    }

                    FirePropertyChanged(nameof(SpaceData));
                }
                else
                {
                    ((ParameterDataObject)SpaceData).UpdateParameterObject(Mediator.ParameterAccess, Mediator.Data, reloadValues, resetChanges);
                }

                if (ToolData == null)
                {
                    ToolData = DataModelBuilder.BuildToolData(this, Mediator);
                    FirePropertyChanged(nameof(ToolData));
                }
                else
                {
                    ((ParameterDataObject)ToolData).UpdateParameterObject(Mediator.ParameterAccess, Mediator.Data, reloadValues, resetChanges);
                }

                // Device management data has no build branch here; it is only refreshed when it
                // exists and implements IParameterDataObject.
                UpdateDeviceManagementData(reloadValues, resetChanges);

                Mediator.ParameterAccess.LogChanges = true;

                // workaround: force collection views to refresh
                FirePropertyChanged("ValuesChanged");

                // The counter shows how many SafeGrid values were read during this update and is
                // traced together with the elapsed stopwatch time.
                long getSafeGridValueCounter = GetGlobalCounter("SafeGridValueAccess.GetSafeGridValue.Counter");
                TraceVerbose("Time for getting {0} SafeGrid values: {1} ms",
                    getSafeGridValueCounter, sw.Elapsed.TotalMilliseconds);
            }
        }

        /// <summary>
        /// Updates the device management data parameters
        /// If device management data does not exist, the scope of this parameter is the workcell and
        /// it will not be updated in this method.
        /// </summary>
        /// <param name="reloadValues">True if the parameter values are loaded from database.</param>
        /// <param name="resetChanges">True if the change status of the value shall be cleared</param>
        private void UpdateDeviceManagementData(bool reloadValues, bool resetChanges)
        {
            (DeviceManagementData as IParameterDataObject)?.UpdateParameterObject(Mediator.ParameterAccess, Mediator.Data, reloadValues, resetChanges);
        }
        #endregion Overrides
    }
}
