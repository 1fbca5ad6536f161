/*
 * Builds the machine data part of the safety configuration view model from a device description.
 * InitializeFromParameter wraps each parameter of the group tagged "MaDaGroup" in a typed value
 * object and picks out the transformation values and the per-axis type, drive id and coupling
 * values. It then turns every value into one or more MachineDataDisplayValue rows, whose labels
 * and texts come from delegates here that resolve resources through the injected IMadaParameter
 * and look up drives through lazily created mada services. RefreshAllowedOverwrites and the view
 * filter share the expert mode flag and the editable id set, so InitializeFromParameter must run
 * before either is used.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.Algorithms.Topology;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Interfaces.Safety;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.ViewModel.Helpers;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Model;
using BelneVel.SafetyConfig.ViewModel.ValueData;
using IMadaParameter = BelneVel.SafetyConfig.SafeGridParameters.IMadaParameter;

namespace BelneVel.SafetyConfig.ViewModel.MachineDataModel
{
    /// <summary>
    /// Subclasses choose the IMadaParameter implementation, and every id test below goes through
    /// it: it alone decides which ids count as axis, coupling, DH or transformation parameters and
    /// which resource keys label them.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506", Justification = "No way of splitting class any further...")]
    internal abstract class MachineDataBase : ParameterDataObject, ISafetyMachineData
    {
        public const uint ErSysValue = 7;
        /// <summary>
        /// The tag GetMachineDataGroup searches for among the description's parameter groups; it is
        /// compared with plain string equality, so it is case-sensitive.
        /// </summary>
        public const string MachineDataGroupTagType = "MaDaGroup";

        /// <summary>
        /// Never null after construction, because the constructor rejects null.
        /// </summary>
        protected readonly IMadaParameter madaParameter;

        /// <summary>
        /// Read-only list of every wrapped parameter value in description order, followed by the
        /// common cartesian monitoring flag; it is null until InitializeFromParameter has run, and
        /// Values returns it as is.
        /// </summary>
        protected IList<IValueData> allParamValues;
        /// <summary>
        /// Rows behind DisplayValues; one value can yield up to three rows, so this list is usually
        /// longer than allParamValues.
        /// </summary>
        protected IList<MachineDataDisplayValue> displayValuesList;
        /// <summary>
        /// Ids whose rows may be overwritten outside expert mode, as chosen by
        /// GetEditableMadaParameters.
        /// </summary>
        protected HashSet<string> editableMadaValues;

        private readonly IMadaServicesFactory madaServicesFactory;
        /// <summary>
        /// When true, the view filter shows every row and every row without a NewId may be
        /// overwritten; only RefreshAllowedOverwrites sets it, and each initialization resets it to
        /// false.
        /// </summary>
        private bool hiddenExpertMode;
        /// <summary>
        /// Created on first read of MadaServices from the controller current at that moment and
        /// then reused.
        /// </summary>
        private IMadaServices madaServices;

        /// <summary>
        /// The factory is stored without a null check, so a null factory fails only when
        /// MadaServices is first read.
        /// </summary>
        protected MachineDataBase(ISafetyConfigBaseVM viewModel, IMadaServicesFactory madaServicesFactory, IMadaParameter madaParameter)
            : base(viewModel)
        {
            if (madaParameter == null)
            {
                throw new ArgumentNullException("madaParameter");
            }

            this.madaServicesFactory = madaServicesFactory;

            this.madaParameter = madaParameter;
        }

        /// <summary>
        /// InitializeFromParameter sets the five transformation values A4Fix, A5Link and Et1Ax1 to
        /// Et1Ax3 while it scans the group, and it throws unless exactly five of these id matches
        /// were counted.
        /// </summary>
        public IEnumValueData A4Fix { get; protected set; }

        public IEnumValueData A5Link { get; protected set; }

        /// <summary>
        /// These three lists are filled axis by axis in ascending axis order, so
        /// FilterMachineDataValues reads the drive id of axis n at AxisIds[n - 1].
        /// </summary>
        public IList<IEnumValueData> AxisCoupling { get; protected set; }

        public IList<IUIntValueData> AxisIds { get; protected set; }

        public IList<IEnumValueData> AxisTypes { get; protected set; }

        /// <summary>
        /// WPF view over displayValuesList with FilterMachineDataValues as its filter; Refresh
        /// re-runs the filter over all rows.
        /// </summary>
        public System.Windows.Data.ListCollectionView DisplayValues { get; protected set; }

        public ITypedValueData<uint> Et1Ax1 { get; protected set; }

        public ITypedValueData<uint> Et1Ax2 { get; protected set; }

        public ITypedValueData<uint> Et1Ax3 { get; protected set; }

        public IUIntValueData ExAxNum { get; protected set; }

        public IEnumValueData ExKinEt1 { get; protected set; }

        /// <summary>
        /// Looked up in the view model's resources on every read, so it follows the current
        /// resource table.
        /// </summary>
        public string Name
        {
            get { return ViewModel.Resources.Strings["MachineData"]; }
        }

        public IList<IValueData> Values
        {
            get { return allParamValues; }
        }

        /// <summary>
        /// A row may be overwritten only if its NewId is null or empty and either forceAllPossible
        /// is set or its Id is in editableMadaValues. For example, with forceAllPossible false, a
        /// row with an empty NewId whose Id is not editable gets AllowOverwrite false. This needs
        /// InitializeFromParameter to have run first.
        /// </summary>
        [ExcludeFromAutomaticTest]
        public virtual void RefreshAllowedOverwrites(bool forceAllPossible)
        {
            foreach (var machineDataDisplayValue in displayValuesList)
            {
                var fix = string.IsNullOrEmpty(machineDataDisplayValue.NewId);
                machineDataDisplayValue.AllowOverwrite = fix && (forceAllPossible || editableMadaValues.Contains(machineDataDisplayValue.Id));
            }

            // Stored before the refresh so the filter, which reads this flag, already uses the new
            // mode.
            hiddenExpertMode = forceAllPossible;

            DisplayValues.Refresh();
        }

        /// <summary>
        /// Lazily fetched from the factory for the view model's device controller and cached in
        /// madaServices.
        /// </summary>
        protected IMadaServices MadaServices
        {
            get { return madaServices ?? (madaServices = madaServicesFactory.GetMadaServices(this.ViewModel.DeviceController)); }
        }

        /// <summary>
        /// DisplayValues is still null when InitializeFromParameter calls this method for the first
        /// time, hence the null-conditional refresh.
        /// </summary>
        public override void UpdateParameterObject(IParameterAccess parameterAccess, ISafetyConfigData metadataAccess, bool reloadValues, bool resetChanges)
        {
            base.UpdateParameterObject(parameterAccess, metadataAccess, reloadValues, resetChanges);

            DisplayValues?.Refresh();
        }

        /// <summary>
        /// Returns this object once the values, axis lists and display rows are built. It throws
        /// ArgumentNullException for a null argument and SafetyConfigException when the group, an
        /// axis value or a transformation value is missing; any properties assigned before such a
        /// throw keep their new values.
        /// </summary>
        internal virtual ISafetyMachineData InitializeFromParameter(ICommonSafetyData commonData, IParameterAccess parameterAccess, ISafetyConfigData metadataAccess)
        {
            if (commonData == null)
            {
                throw new ArgumentNullException("commonData");
            }

            if (parameterAccess == null)
            {
                throw new ArgumentNullException("parameterAccess");
            }

            if (metadataAccess == null)
            {
                throw new ArgumentNullException("metadataAccess");
            }

            // Throws if the device's description has no group tagged MachineDataGroupTagType.
            var madaDescription = GetMachineDataGroup(parameterAccess.ParentDevice.Description);

            // Counts hits on the five transformation ids; the total is checked only after the axis
            // scan.
            var enumMatches = 0;

            var safetyValues = new List<IValueData>();

            // Each parameter gets a value object by its description type; parameters of any other
            // type get neither a value nor a display row.
            foreach (var parameter in madaDescription.Parameters)
            {
                if (parameter is ParameterDoubleRange)
                {
                    safetyValues.Add(new DoubleValueData(this, parameter.Id));
                }
                else if (parameter is ParameterEnum)
                {
                    var val = new EnumValueData(this, parameter.Id);
                    safetyValues.Add(val);
                    if (parameter.Id == madaParameter.TrafoDefA4FixId)
                    {
                        A4Fix = val;
                        enumMatches++;
                    }
                    else if (parameter.Id == madaParameter.TrafoDefA5LinkId)
                    {
                        A5Link = val;
                        enumMatches++;
                    }
                }
                else if (parameter is ParameterURange)
                {
                    var val = new UIntValueData(this, parameter.Id);
                    safetyValues.Add(val);
                    if (parameter.Id == madaParameter.TrafoETAx1Id)
                    {
                        Et1Ax1 = val;
                        enumMatches++;
                    }
                    else if (parameter.Id == madaParameter.TrafoETAx2Id)
                    {
                        Et1Ax2 = val;
                        enumMatches++;
                    }
                    else if (parameter.Id == madaParameter.TrafoETAx3Id)
                    {
                        Et1Ax3 = val;
                        enumMatches++;
                    }
                }
                else if (parameter is ParameterSRange)
                {
                    safetyValues.Add(new IntValueData(this, parameter.Id));
                }
            }

            // The cartesian monitoring flag is not part of the group but is appended so that it is
            // listed and displayed with the machine data.
            safetyValues.Add(commonData.CartesianMonitoringEnabled);

            allParamValues = safetyValues.AsReadOnly();

            // Axes are numbered from 1 and found by probing the description for the next axis type
            // id, so counting stops at the first gap; for example, with type ids for axes 1 to 6
            // present, the loop runs six times and stops when axis 7 is not found.
            uint axisCounter = 0;

            var axisTypes = new List<IEnumValueData>();
            var axisCouplings = new List<IEnumValueData>();
            var axisIds = new List<IUIntValueData>();

            while (parameterAccess.ParentDevice.Description.GetParameterById(madaParameter.GetMadaAxisTypeParamId(axisCounter + 1), null) != null)
            {
                axisCounter++;
                var axisMatches = 0;
                var typeId = madaParameter.GetMadaAxisTypeParamId(axisCounter);
                var idId = madaParameter.GetMadaAxisDriveIdParamId(axisCounter);
                var couplingId = madaParameter.GetMadaAxisCouplingParamId(axisCounter);

                // Values that match none of the three ids skip the count check through continue;
                // the scan stops early once all three values of this axis are found.
                foreach (var safetyValue in safetyValues)
                {
                    if (safetyValue is EnumValueData && ((EnumValueData)safetyValue).Id == typeId)
                    {
                        axisTypes.Add((EnumValueData)safetyValue);
                        axisMatches++;
                    }
                    else if (safetyValue is EnumValueData && ((EnumValueData)safetyValue).Id == couplingId)
                    {
                        axisCouplings.Add((EnumValueData)safetyValue);
                        axisMatches++;
                    }
                    else if (safetyValue is UIntValueData && ((UIntValueData)safetyValue).Id == idId)
                    {
                        axisIds.Add((UIntValueData)safetyValue);
                        axisMatches++;
                    }
                    else
                    {
                        continue;
                    }

                    if (axisMatches == 3)
                    {
                        break;
                    }
                }

                // An axis whose type id exists in the description but whose three values were not
                // all wrapped, for example because one has an unsupported parameter type, aborts
                // the whole initialization.
                if (axisMatches != 3)
                {
                    throw new SafetyConfigException("Could not match all axis-specific machine data parameters!");
                }
            }

            AxisTypes = axisTypes.AsReadOnly();
            AxisIds = axisIds.AsReadOnly();
            AxisCoupling = axisCouplings.AsReadOnly();

            if (enumMatches != 5)
            {
                throw new SafetyConfigException("Could not match all machine data parameters!");
            }

            // Values are loaded and pending changes reset before the display rows are built from
            // them.
            UpdateParameterObject(parameterAccess, metadataAccess, true, true);

            // Every initialization starts outside expert mode; the filter is attached before
            // RefreshAllowedOverwrites, which applies it once through its refresh.
            hiddenExpertMode = false;
            displayValuesList = GetDisplayValues(safetyValues);
            DisplayValues = new System.Windows.Data.ListCollectionView((System.Collections.IList)displayValuesList);
            DisplayValues.Filter += FilterMachineDataValues;

            editableMadaValues = GetEditableMadaParameters(safetyValues);

            RefreshAllowedOverwrites(false);

            return this;
        }

        /// <summary>
        /// Returns the first group whose Tag equals MachineDataGroupTagType and throws
        /// SafetyConfigException otherwise, including when the group list is empty.
        /// </summary>
        protected static Group GetMachineDataGroup(Common.Descriptions.Model.DeviceDescription deviceDescription)
        {
            foreach (var group in deviceDescription.ParamGroups)
            {
                if (group.Tag == MachineDataGroupTagType)
                {
                    return group;
                }
            }

            throw new SafetyConfigException(string.Format(CultureInfo.InvariantCulture, "Could not find machine data group with tag '{0}'.", MachineDataGroupTagType));
        }

        /// <summary>
        /// Axis sensor data gets a sensor info row, and axis drive data gets an index row and a
        /// drive info row, each ahead of the axis value row. Other values get one row labelled as a
        /// coupling, a DH parameter or by the default resource. For example, a drive value of axis
        /// 2 yields three rows, the first showing "2".
        /// </summary>
        protected virtual IList<MachineDataDisplayValue> GetDisplayValue(IValueData safetyMadaValue)
        {
            var displayValues = new List<MachineDataDisplayValue>();

            if (madaParameter.IsAxisData(safetyMadaValue.Id))
            {
                // The axis number goes into each row's AdditionalInfos under "Number", and the
                // label and value delegates convert it back with Convert.ToInt32.
                var number = Convert.ToUInt32(madaParameter.GetNumberFromAxisMachineDataId(safetyMadaValue.Id));

                if (madaParameter.IsAxisSensorData(safetyMadaValue.Id))
                {
                    displayValues.Add(new MachineDataDisplayValue(
                        this,
                        safetyMadaValue,
                        madaParameter.GetMadaAxisSensorInfoParamId(number),
                        GetMadaAxisLabel,
                        GetSensorValue,
                        new Dictionary<string, object> { { "Number", number } }));
                }
                else if (madaParameter.IsAxisDriveData(safetyMadaValue.Id))
                {
                    // drive index
                    displayValues.Add(new MachineDataDisplayValue(
                        this,
                        safetyMadaValue,
                        madaParameter.GetMadaAxisIndexParamId(number),
                        GetMadaAxisLabel,
                        a => number.ToString(CultureInfo.InvariantCulture),
                        new Dictionary<string, object> { { "Number", number } }));

                    // Second row for the same value, showing the servo and channel that drive this
                    // axis.
                    displayValues.Add(new MachineDataDisplayValue(
                        this,
                        safetyMadaValue,
                        madaParameter.GetMadaAxisDriveInfoParamId(number),
                        GetMadaAxisLabel,
                        GetDriveValue,
                        new Dictionary<string, object> { { "Number", number } }));
                }

                // value row for remaining axis machine data value
                displayValues.Add(new MachineDataDisplayValue(this, safetyMadaValue, GetMadaAxisLabel, GetValue, new Dictionary<string, object> { { "Number", number } }));
            }
            else if (madaParameter.IsCoupling(safetyMadaValue.Id))
            {
                displayValues.Add(new MachineDataDisplayValue(
                    this,
                    safetyMadaValue,
                    GetCouplingLabel,
                    GetValue,
                    null));
            }
            else if (madaParameter.IsDhParameter(safetyMadaValue.Id))
            {
                displayValues.Add(
                    new MachineDataDisplayValue(
                        this,
                        safetyMadaValue,
                        GetDhParameterLabel,
                        GetValue,
                        null));
            }
            else
            {
                displayValues.Add(
                    new MachineDataDisplayValue(
                        this,
                        safetyMadaValue,
                        GetDefaultMadaLabel,
                        GetValue,
                        null));
            }

            return displayValues;
        }

        protected IList<MachineDataDisplayValue> GetDisplayValues(ICollection<IValueData> safetyMadaValues)
        {
            // Five spare slots over one row per value; if more extra rows are produced, the list
            // simply grows.
            var displayValues = new List<MachineDataDisplayValue>(safetyMadaValues.Count + 5);

            foreach (var madaValue in safetyMadaValues)
            {
                displayValues.AddRange(GetDisplayValue(madaValue));
            }

            return displayValues;
        }

        /// <summary>
        /// Only axis RatMot and Vel ids are editable outside expert mode; subclasses can override
        /// this to change the set.
        /// </summary>
        protected virtual HashSet<string> GetEditableMadaParameters(IEnumerable<IValueData> safetyMadaValues)
        {
            var editableMadaValues = new HashSet<string>();

            foreach (var safetyMadaValue in safetyMadaValues)
            {
                if (madaParameter.IsAxisRatMot(safetyMadaValue.Id)
                    || madaParameter.IsAxisVel(safetyMadaValue.Id))
                {
                    editableMadaValues.Add(safetyMadaValue.Id);
                }
            }

            return editableMadaValues;
        }

        /// <summary>
        /// Formats the current value; if an overwrite entry exists, its original value is appended
        /// in brackets through the "MachineDataOverwriteOriginal" resource, for example "12 (…10…)"
        /// when 10 was overwritten to 12.
        /// </summary>
        protected string GetValue(MachineDataDisplayValue arg)
        {
            var originalValue = FormatHelpers.FormatValueData(arg.OriginalData, arg.OriginalData.CurrentValue);
            // overwritten parameters show the original value in brackets after the formatted value
            SafetyOverwriteEntry overwrite;
            if (TryGetOverwrite(arg.Id, out overwrite))
            {
                originalValue += " (" + ViewModel.Resources.GetString(null, "MachineDataOverwriteOriginal", FormatHelpers.FormatValueData(arg.OriginalData, overwrite.OriginalValue)) + ")";
            }

            return originalValue;
        }

        /// <summary>
        /// Outside expert mode, axis rows holding a drive or sensor GUID or channel are hidden, as
        /// are rows of axes whose drive id is 0. Couplings of an axis with itself are hidden too,
        /// and all other rows are shown.
        /// </summary>
        private bool FilterMachineDataValues(object obj)
        {
            if (hiddenExpertMode)
            {
                return true;
            }

            var value = (MachineDataDisplayValue)obj;
            if (madaParameter.IsAxisData(value.Id))
            {
                if (madaParameter.IsAxisDriveOrSensorGuid(value.Id) || madaParameter.IsAxisDriveOrSensorChannel(value.Id))
                {
                    return false;
                }
                else if (((System.Collections.IList)AxisIds).Contains(value))
                {
                    return true;
                }
                else
                {
                    var number = madaParameter.GetNumberFromAxisMachineDataId(value.Id);
                    // For example, a row of axis 3 is hidden while AxisIds[2] holds 0.
                    return AxisIds[number - 1].Value != 0;
                }
            }
            else if (madaParameter.IsCoupling(value.Id))
            {
                int high, low;
                madaParameter.GetNumbersFromCouplingId(value.Id, out high, out low);

                // For example, a coupling between axes 2 and 2 is hidden, while one between axes 1
                // and 2 is shown.
                return high != low;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// The resource text is formatted with the two axis numbers of the coupling, the high
        /// number first.
        /// </summary>
        private string GetCouplingLabel(MachineDataDisplayValue arg)
        {
            int high, low;
            madaParameter.GetNumbersFromCouplingId(arg.Id, out high, out low);
            var resourceId = madaParameter.GetCouplingResourceIdentifier(arg.Id);

            return Translate(resourceId, high, low);
        }

        private string GetDefaultMadaLabel(MachineDataDisplayValue arg)
        {
            var resourceId = madaParameter.GetDefaultMadaResourceIdentifier(arg.Id);

            return Translate(resourceId);
        }

        private string GetDhParameterLabel(MachineDataDisplayValue arg)
        {
            var number = madaParameter.GetNumberFromDhParameterId(arg.Id);
            var resourceId = madaParameter.GetDhParameterResourceIdentifier(arg.Id);

            // The argument is "A" followed by the number, for example "A3" for number 3.
            return Translate(resourceId, "A" + number.ToString());
        }

        /// <summary>
        /// Counts drives from 1 in the order GetAllDrives yields them; returns null when there is
        /// no controller or when no drive sits at that position, which includes a number of 0 or
        /// less.
        /// </summary>
        private IDrive GetDrive(int driveNumber)
        {
            if (ViewModel.DeviceController == null)
            {
                return null;
            }

            var number = 1;
            foreach (var drive in MadaServices.GetAllDrives(ViewModel.DeviceController))
            {
                if (number == driveNumber)
                {
                    return drive;
                }

                number++;
            }

            return null;
        }

        private string GetDriveName(int number)
        {
            // Falls back to the plain number, for example "4", when no axis has that SafeGrid
            // number or the axis is not used.
            var axis = ViewModel.AxisData.Axes.FirstOrDefault(a => a.SafeGridAxisNumber == number);
            return axis != null && axis.IsUsed ? axis.DriveName : number.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Builds "occurrence. servo name - Channel n" with both counts shown 1-based; it returns
        /// an empty string when the drive or its servo cannot be resolved.
        /// </summary>
        private string GetDriveValue(MachineDataDisplayValue arg)
        {
            var drive = GetDrive(Convert.ToInt32(arg.AdditionalInfos["Number"]));

            if (drive == null)
            {
                return string.Empty;
            }

            IInterfaceConnection motorPowerSupplyConnection;
            var controllerServoDriver = MadaServices.GetServo(drive, out motorPowerSupplyConnection);
            if (controllerServoDriver == null)
            {
                return string.Empty;
            }

            // The servo may sit at either end of the connection, so the channel index is taken
            // from the servo's end.
            var servoChannelIndex = motorPowerSupplyConnection.Source == controllerServoDriver
                                        ? motorPowerSupplyConnection.SourceChannelIndex
                                        : motorPowerSupplyConnection.SinkChannelIndex;

            // For example, occurrence 0 and channel index 1 give "1. <servo name> - Channel 2".
            return (GetOccurence(controllerServoDriver) + 1) + ". " + controllerServoDriver.DisplayName + " - " + ViewModel.Resources.GetString(null, "Channel") + " " + (servoChannelIndex + 1);
        }

        private string GetMadaAxisLabel(MachineDataDisplayValue arg)
        {
            var resourceId = madaParameter.GetAxisResourceIdentifier(arg.Id);
            return Translate(resourceId, GetDriveName(Convert.ToInt32(arg.AdditionalInfos["Number"])));
        }

        /// <summary>
        /// Returns the topology node's occurrence for the component's first field bus description.
        /// It falls back to 0 when the component, its controller, its descriptions, the topology or
        /// the node is missing, so such a component is shown as occurrence 1.
        /// </summary>
        private int GetOccurence(IControllerComponent component)
        {
            if (component?.DeviceController == null ||
                component.FieldBusDescriptions == null ||
                component.FieldBusDescriptions.Count == 0)
            {
                return 0;
            }

            var topology = MadaServices.GetControllerBusTopology(component.DeviceController);
            if (topology == null)
            {
                return 0;
            }

            var node = topology.GetTopologyNode(component.FieldBusDescriptions[0]);

            return node?.Occurrence ?? 0;
        }

        /// <summary>
        /// Same text format as GetDriveValue, built for the drive's position sensor instead of its
        /// servo.
        /// </summary>
        private string GetSensorValue(MachineDataDisplayValue arg)
        {
            var drive = GetDrive(Convert.ToInt32(arg.AdditionalInfos["Number"]));

            if (drive == null)
            {
                return string.Empty;
            }

            IInterfaceConnection positionSensorConnection;
            var controllerPositionSensor = MadaServices.GetPositionSensor(drive, out positionSensorConnection);
            if (controllerPositionSensor == null)
            {
                return string.Empty;
            }

            // Picks the channel index from the sensor's end of the connection, as GetDriveValue
            // does for the servo.
            var positionSensorChannelIndex = Equals(positionSensorConnection.Source, controllerPositionSensor)
                                        ? positionSensorConnection.SourceChannelIndex
                                        : positionSensorConnection.SinkChannelIndex;

            return (GetOccurence(controllerPositionSensor) + 1) + ". " + controllerPositionSensor.DisplayName + " - " + ViewModel.Resources.GetString(null, "Channel") + " " + (positionSensorChannelIndex + 1);
        }

        /// <summary>
        /// Keys are looked up in the safety parameter resources, whereas the "Channel" and
        /// overwrite texts come from ViewModel.Resources.
        /// </summary>
        private string Translate(string resourceKey, params object[] args)
        {
            return ViewModel.SafetyParametersResources.GetString(null, resourceKey, args);
        }

        /// <summary>
        /// Returns false, with overwrite left null, when there is no metadata or no overwrite
        /// table.
        /// </summary>
        private bool TryGetOverwrite(string id, out SafetyOverwriteEntry overwrite)
        {
            overwrite = null;
            return MetadataAccess?.OverwriteEntries != null && MetadataAccess.OverwriteEntries.TryGetOverwrite(id, out overwrite);
        }
    }
}
