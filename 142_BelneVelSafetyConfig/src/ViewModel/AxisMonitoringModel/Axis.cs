/*
 * Holds the safety-configuration view model for one axis, identified by a 1-based Safe Grid axis
 * number. The constructor builds value-data objects whose parameter ids come from that number and
 * records most of them by name, so GetValues and SetValues can read and write them as strings. A
 * drive is attached with AttachDrive or removed with DetachDrive. Most display and classification
 * properties are read from that drive and fall back to a constant, false or 0 when there is none.
 * Parameter edits go through two handlers that raise an event, mark the drive as used and ask the
 * view model to synchronize master and slave axes. Stop-group membership lives in a shared list of
 * stop groups that other axes also use.
 */
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Common.Attributes;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Model;
using BelneVel.SafetyConfig.ViewModel.ValueData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace BelneVel.SafetyConfig.ViewModel.AxisMonitoringModel
{
    using EventArgs = System.EventArgs;

    [UsesAutoNotifyAttribute]
    internal class Axis : ParameterDataObject, IAxisPosition, ISafetyAxisInternal
    {
        /// <summary>
        /// Smallest gap allowed between AxisPosition and AdjustmentPosition. MinRefDistance picks
        /// the linear or the rotational value from IsLinear.
        /// </summary>
        private const double MinRefDistanceLinear = 15.0;
        private const double MinRefDistanceRotational = 5.0;

        /// <summary>
        /// The shared list of all axes. It is used to find this axis's master, its slaves and its
        /// coupling group number. GetCouplingGroupIndex casts every element to Axis, so the list
        /// must hold only Axis instances.
        /// </summary>
        private readonly IList<ISafetyAxis> axes;
        /// <summary>
        /// These parameter helpers turn an axis number into the parameter ids that the value-data
        /// objects are bound to.
        /// </summary>
        private readonly IAdjustmentMonitoringParameter adjustmentMonitoringParam = new AdjustmentMonitoringParameter();
        private readonly IBrakingBeforeRestrictedAreasParameter brakingBeforeRestrictedAreasParam = new BrakingBeforeRestrictedAreasParameter();
        /// <summary>
        /// Maps each name to its value data. The keys match the property names. Only the objects
        /// added in the constructor are reachable through GetValues and SetValues, so RampStopGroup
        /// and BrakeRampGradient are not included.
        /// </summary>
        private readonly IDictionary<string, IValueData> changeableValues = new Dictionary<string, IValueData>();
        /// <summary>
        /// Optional. When it is null, ResetToDefaults skips the explicit reset of the rotational
        /// reference position.
        /// </summary>
        private readonly IDefaultValueRegulator defaultValueRegulator;
        private readonly ISafetyMachineData machineData;
        private readonly IReducedVelocityParameter reducedVelocityParam = new ReducedVelocityParameter();
        /// <summary>
        /// Indexed by stop-group number minus one. The six MonitorSafetyStopAxisGroupNEnabled
        /// properties need at least six entries.
        /// </summary>
        private readonly IList<ISafetyStopAxisGroup> stopGroups;
        private readonly ISoftwareOptionsParameter softwareOptionsParam = new SoftwareOptionsParameter83();
        private double adjustmentPosition;
        private double axisPosition;
        private ISafetyDrive drive;
        private ISafetyAxis masterDrive;
        private IEnumValueData monitoringEnabled;

        /// <summary>
        /// The viewModel goes to the base class. The constructor throws ArgumentNullException if
        /// machineData, axes or stopGroups is null. defaultValueRegulator may be null.
        /// </summary>
        internal Axis(ISafetyConfigBaseVM viewModel, ISafetyMachineData machineData, IList<ISafetyAxis> axes
            , IList<ISafetyStopAxisGroup> stopGroups, uint axisNumber, IDefaultValueRegulator defaultValueRegulator = null)
            : base(viewModel)
        {
            this.defaultValueRegulator = defaultValueRegulator;
            this.machineData = machineData ?? throw new ArgumentNullException("machineData");
            this.axes = axes ?? throw new ArgumentNullException("axes");
            this.stopGroups = stopGroups ?? throw new ArgumentNullException("stopGroups");
            // Reference-adjustment values and BrakeTime report changes through
            // OnAxisReferenceAdjustmentParameterValueChanged. Velocity, monitoring-enabled and
            // tolerance values report changes through OnAxisMonitoringParameterValueChanged.
            ReferenceAdjustmentPositionLinear = new DoubleValueData(this, adjustmentMonitoringParam.GetAxisReferenceLinearId(axisNumber)
                , false, OnAxisReferenceAdjustmentParameterValueChanged);
            changeableValues["ReferenceAdjustmentPositionLinear"] = ReferenceAdjustmentPositionLinear;
            ReferenceAdjustmentPositionRotatory = new DoubleValueData(this, adjustmentMonitoringParam.GetAxisReferenceRotatoryId(axisNumber)
                , false, OnAxisReferenceAdjustmentParameterValueChanged);
            changeableValues["ReferenceAdjustmentPositionRotatory"] = ReferenceAdjustmentPositionRotatory;
            ReferenceGroup = new UIntValueData(this, adjustmentMonitoringParam.GetAxisReferencePositionGroupId(axisNumber)
                , false,OnAxisReferenceAdjustmentParameterValueChanged);
            changeableValues["ReferenceGroup"] = ReferenceGroup;
            // BrakeTime gets its id from the software-options helper but uses the
            // reference-adjustment change handler.
            BrakeTime = new UIntValueData(this, softwareOptionsParam.GetSpaceAxisBrakeTimeParamId(axisNumber)
                , false,OnAxisReferenceAdjustmentParameterValueChanged);
            changeableValues["BrakeTime"] = BrakeTime;
            ReducedVelocityLinear = new DoubleValueData(this, reducedVelocityParam.GetAxisLinearId(axisNumber)
                , false, OnAxisMonitoringParameterValueChanged);
            changeableValues["ReducedVelocityLinear"] = ReducedVelocityLinear;
            ReducedVelocityRotatory = new DoubleValueData(this, reducedVelocityParam.GetAxisRotatoryId(axisNumber)
                , false, OnAxisMonitoringParameterValueChanged);
            changeableValues["ReducedVelocityRotatory"] = ReducedVelocityRotatory;
            ReducedVelocityT1Linear = new DoubleValueData(this, softwareOptionsParam.GetMaxVelocityT1LinearId(axisNumber)
                , false, OnAxisMonitoringParameterValueChanged);
            changeableValues["ReducedVelocityT1Linear"] = ReducedVelocityT1Linear;
            ReducedVelocityT1Rotatory = new DoubleValueData(this, softwareOptionsParam.GetMaxVelocityT1RotatoryId(axisNumber)
                , false, OnAxisMonitoringParameterValueChanged);
            changeableValues["ReducedVelocityT1Rotatory"] = ReducedVelocityT1Rotatory;
            MonitoringEnabled = new EnumValueData(this, reducedVelocityParam.GetAxisEnabledId(axisNumber)
                , false, OnAxisMonitoringParameterValueChanged);
            changeableValues["MonitoringEnabled"] = MonitoringEnabled;
            ToleranceLinear = new DoubleValueData(this, softwareOptionsParam.GetSafetyStopToleranceLinearId(axisNumber)
                , false, OnAxisMonitoringParameterValueChanged);
            changeableValues["ToleranceLinear"] = ToleranceLinear;
            ToleranceRotatory = new DoubleValueData(this, softwareOptionsParam.GetSafetyStopToleranceRotatoryId(axisNumber)
                , false, OnAxisMonitoringParameterValueChanged);
            changeableValues["ToleranceRotatory"] = ToleranceRotatory;
            // The two braking-before-restricted-areas values are created only when the view
            // model's BrakeBeforeRestrictedAreasData and its Enabled are both non-null. Otherwise
            // the properties stay null. They have no change callback.
            if (viewModel.BrakeBeforeRestrictedAreasData?.Enabled != null)
            {
                RampStopGroup = new UIntValueData(this, brakingBeforeRestrictedAreasParam.GetAxisRampStopGroupId(axisNumber), false, null);
                BrakeRampGradient = new DoubleValueData(this, brakingBeforeRestrictedAreasParam.GetAxisBrakeRampGradientId(axisNumber), false, null);
            }
            // Reads the initial adjustment position from the first active device, but only if that
            // device has the property. For example, axis number 3 reads "Mada/Krc/Mames3". If the
            // property is missing, AdjustmentPosition stays 0.
            if (viewModel.DeviceController != null && viewModel.DeviceController.ActiveDevices.Any()
             && viewModel.DeviceController.ActiveDevices.First().PropertiesRoot.ContainsProperty($"Mada/Krc/Mames{axisNumber}"))
            {
                AdjustmentPosition = viewModel.DeviceController.ActiveDevices.First().PropertiesRoot.GetValue<double>($"Mada/Krc/Mames{axisNumber}");
            }

            // SafeGridAxisNumber is 1-based. Coupling, DriveId and Type read list element
            // SafeGridAxisNumber - 1.
            SafeGridAxisNumber = axisNumber;

            // Raises the base class's set-to-default notification again as ValueSetToDefaultEvent,
            // with this axis as the sender.
            SetToDefaultEvent += OnSetToDefault;
        }

        public event EventHandler<EventArgs> AxisMonitoringParameterValueChanged;
        public event EventHandler<EventArgs> AxisReferenceAdjustmentParameterValueChanged;
        internal event EventHandler<Common.EventArgs<string>> ValueSetToDefaultEvent;

        /// <summary>
        ///     Gets or sets the current position of the adjustment reference of the axis.
        /// </summary>
        public double AdjustmentPosition
        {
            get { return adjustmentPosition; }
            set
            {
                // Sets the value and raises the change notification without checking equality
                // first. AxisPositionIsValid depends on this property.
                adjustmentPosition = value;
                FirePropertyChanged("AdjustmentPosition");
            }
        }

        /// <summary>
        ///     Gets or sets the current position of the axis.
        /// </summary>
        public double AxisPosition
        {
            get { return axisPosition; }
            set
            {
                axisPosition = value;
                FirePropertyChanged("AxisPosition");
            }
        }

        /// <summary>
        ///     Gets human readable axis name. Returns <see cref="SafetyConfigConstants.NotAvailableString" /> if the object is
        ///     null
        /// </summary>
        public string Name
        {
            get
            {
                // For example, it yields "DriveName (RobotName)" when a drive is attached.
                return Drive != null ? DriveName + " (" + RobotName + ")" : SafetyConfigConstants.NotAvailableString;
            }
        }

        public int CouplingGroupIndex
        {
            get
            {
                // Recomputed on every read from the coupling group ids of all axes. It is not in
                // the notifications raised when the drive changes.
                return GetCouplingGroupIndex();
            }
        }

        /// <summary>
        ///     Returns <c>true</c> if the axis is a simulated axis
        /// </summary>
        public bool IsSimulatedAxis
        {
            get
            {
                // True only for a drive whose simulation mode is DriveControllerAxis.
                // InterpolatorAxisNumber also uses this mode and returns 0 for such drives.
                return Drive != null && Drive.SimulationMode.Equals(DriveSimulationMode.DriveControllerAxis);
            }
        }

        public bool IsRampStopApproved
        {
            get
            {
                // False when no drive is attached. Otherwise it passes on the drive's
                // RampStopApproved flag.
                return Drive != null ? Drive.RampStopApproved : false;
            }
        }

        /// <summary>
        ///     Gets a value indicating whether the axis object is not null.
        /// </summary>
        public bool IsUsed
        {
            get
            {
                return Drive != null;
            }
        }

        public bool AllowsPositionMonitoring
        {
            get
            {
                // Coupling axes don't allow to configure safety functions
                return Drive != null ? !IsCouplingAxis
                    && (Drive.SlaveType == SlaveType.Master || Drive.SlaveType == SlaveType.Dependent)
                    : false;
            }
        }

        public string AxisName
        {
            get
            {
                return Drive != null ? Drive.AxisName : SafetyConfigConstants.NotAvailableString;
            }
        }

        public uint SafeGridAxisNumber { get; protected internal set; }

        /// <summary>
        /// Returns false when difference of monitoring and adjustment position is less then minimum reference distance.
        /// </summary>
        [PropertyDependsOn(nameof(AxisPosition), nameof(AdjustmentPosition), nameof(MinRefDistance))]
        public bool AxisPositionIsValid
        {
            get
            {
                // Example: a linear axis at 100 with the adjustment at 90 has a gap of 10, which
                // is less than 15, so the result is false. A rotational axis with the same gap
                // passes, because 10 is at least 5.
                return Math.Abs(AxisPosition - AdjustmentPosition) >= MinRefDistance;
            }
        }

        public IUIntValueData BrakeTime { get; }

        public IEnumValueData Coupling
        {
            get
            {
                // Returns null when the machine data list is too short for this axis number. For
                // example, axis 3 needs Count of at least 3 and reads index 2.
                return machineData.AxisCoupling.Count >= SafeGridAxisNumber
                    ? machineData.AxisCoupling[(int)(SafeGridAxisNumber - 1)] : null;
            }
        }

        public string CurrentType
        {
            get
            {
                // Turns the drive's axis type name into a localized string. Returns an empty
                // string, not the not-available text, when there is no drive.
                return Drive != null ? ViewModel.Resources.GetString(this, Drive.AxisType.ToString()) : string.Empty;
            }
        }

        public IUIntValueData DriveId
        {
            get
            {
                return machineData.AxisIds.Count >= SafeGridAxisNumber
                    ? machineData.AxisIds[(int)(SafeGridAxisNumber - 1)] : null;
            }
        }

        public string DriveName
        {
            get
            {
                if (Drive == null)
                {
                    return SafetyConfigConstants.NotAvailableString;
                }

                // A master drive shows only its axis name. Any other drive is formatted with the
                // "DriveCaption" resource, using the axis name and the drive number.
                return Drive.SlaveType == SlaveType.Master ? AxisName : ViewModel.Resources.GetString(null,
                    "DriveCaption", AxisName, Drive.DriveNumber);
            }
        }

        public uint DriveNumber
        {
            get
            {
                // A negative drive number, or no drive, gives 0.
                return Drive != null && Drive.DriveNumber >= 0 ? (uint)Drive.DriveNumber : 0U;
            }
        }

        public bool HasSlaves
        {
            get
            {
                // Only a non-slave drive with a non-empty SlaveDrives collection counts as having
                // slaves.
                return Drive != null ? !IsSlave && Drive.SlaveDrives != null
                    && Drive.SlaveDrives.Count > 0 : false;
            }
        }

        public int InterpolatorAxisNumber
        {
            get
            {
                // Returns 0 when there is no drive or for a simulated drive-controller axis.
                // Otherwise it returns the drive's AxisIndex.
                return Drive != null && !Drive.SimulationMode.Equals(DriveSimulationMode.DriveControllerAxis)
                    ? Drive.AxisIndex : 0;
            }
        }

        public bool IsCouplingAxis
        {
            get
            {
                return Drive != null ? Drive.DecouplingPossible : false;
            }
        }

        public bool IsExternalAxis
        {
            get
            {
                return Drive != null ? Drive.AxisIsExternal : false;
            }
        }

        public bool IsLinear
        {
            get
            {
                // False when there is no drive, so an axis without a drive uses the rotational
                // minimum distance and the Rotatory value-data objects.
                return Drive?.AxisType.Equals(AxisTypeEnum.Translational) == true;
            }
        }

        public bool IsMaster
        {
            get
            {
                return Drive != null ? !IsSlave : false;
            }
        }

        public bool IsSafetyStopEnabled
        {
            get
            {
                // True if any stop group has this axis assigned.
                return stopGroups.Any((ISafetyStopAxisGroup g) => g.IsAxisAssigned(this));
            }
        }

        public bool IsSlave
        {
            get
            {
                // Every slave type other than Master counts as a slave, Dependent included. With
                // no drive, IsSlave and IsMaster are both false.
                return Drive != null ? !Drive.SlaveType.Equals(SlaveType.Master) : false;
            }
        }

        public ISafetyAxis MasterDrive
        {
            get { return masterDrive; }

            private set
            {
                masterDrive = value;
                // Set only by AttachDrive and DetachDrive. Slaves finds the axes whose MasterDrive
                // is this one.
                FirePropertyChanged(() => MasterDrive);
            }
        }

        public double MinRefDistance
        {
            get
            {
                return IsLinear ? MinRefDistanceLinear : MinRefDistanceRotational;
            }
        }

        public IEnumValueData MonitorSafetyStopAxisGroup1
        {
            get { return null; }
        }

        /// <summary>
        /// Group membership is stored in the shared stop group, not in this axis. Reading checks
        /// the assignment and writing assigns or unassigns the axis.
        /// </summary>
        public bool MonitorSafetyStopAxisGroup1Enabled
        {
            get
            {
                return GetSafetyStopGroupValue(1);
            }

            set
            {
                SetSafetyStopGroupValue(1, value, nameof(MonitorSafetyStopAxisGroup1Enabled));
            }
        }

        public IEnumValueData MonitorSafetyStopAxisGroup2
        {
            get { return null; }
        }

        public bool MonitorSafetyStopAxisGroup2Enabled
        {
            get
            {
                return GetSafetyStopGroupValue(2);
            }

            set
            {
                SetSafetyStopGroupValue(2, value, nameof(MonitorSafetyStopAxisGroup2Enabled));
            }
        }

        public IEnumValueData MonitorSafetyStopAxisGroup3
        {
            get { return null; }
        }

        public bool MonitorSafetyStopAxisGroup3Enabled
        {
            get
            {
                return GetSafetyStopGroupValue(3);
            }

            set
            {
                SetSafetyStopGroupValue(3, value, nameof(MonitorSafetyStopAxisGroup3Enabled));
            }
        }

        public IEnumValueData MonitorSafetyStopAxisGroup4
        {
            get { return null; }
        }

        public bool MonitorSafetyStopAxisGroup4Enabled
        {
            get
            {
                return GetSafetyStopGroupValue(4);
            }

            set
            {
                SetSafetyStopGroupValue(4, value, nameof(MonitorSafetyStopAxisGroup4Enabled));
            }
        }

        public IEnumValueData MonitorSafetyStopAxisGroup5
        {
            get { return null; }
        }

        public bool MonitorSafetyStopAxisGroup5Enabled
        {
            get
            {
                return GetSafetyStopGroupValue(5);
            }

            set
            {
                SetSafetyStopGroupValue(5, value, nameof(MonitorSafetyStopAxisGroup5Enabled));
            }
        }

        public IEnumValueData MonitorSafetyStopAxisGroup6
        {
            get { return null; }
        }

        public bool MonitorSafetyStopAxisGroup6Enabled
        {
            get
            {
                return GetSafetyStopGroupValue(6);
            }

            set
            {
                SetSafetyStopGroupValue(6, value, nameof(MonitorSafetyStopAxisGroup6Enabled));
            }
        }

        public IEnumValueData MonitoringEnabled
        {
            get { return monitoringEnabled; }

            set
            {
                // Replacing the object with the same instance raises no change notification.
                if (ReferenceEquals(monitoringEnabled, value))
                {
                    return;
                }
                monitoringEnabled = value;
                FirePropertyChanged(() => MonitoringEnabled);
            }
        }

        public uint NodeNumber
        {
            get
            {
                // Returns 0 when no drive is attached.
                return Drive?.NodeNumber ?? 0;
            }
        }

        [ExcludeFromPlausibilityCheck]
        public IDoubleValueData ReducedVelocity
        {
            get
            {
                // Returns one of two registered objects, chosen by the current drive's axis type.
                // After attaching a drive of the other type, this property returns a different
                // object.
                return IsLinear ? ReducedVelocityLinear : ReducedVelocityRotatory;
            }
        }

        [ExcludeFromPlausibilityCheck]
        public IDoubleValueData ReducedVelocityT1
        {
            get
            {
                return IsLinear ? ReducedVelocityT1Linear : ReducedVelocityT1Rotatory;
            }
        }

        [ExcludeFromPlausibilityCheck]
        public IDoubleValueData ReferenceAdjustmentPosition
        {
            get
            {
                return IsLinear ? ReferenceAdjustmentPositionLinear : ReferenceAdjustmentPositionRotatory;
            }
        }

        public IUIntValueData ReferenceGroup { get; }

        public IDoubleValueData BrakeRampGradient { get; }
        
        public IUIntValueData RampStopGroup { get; }

        public string RobotName
        {
            get
            {
                return Drive != null ? Drive.MachineName : SafetyConfigConstants.NotAvailableString;
            }
        }

        public ICollection<ISafetyAxis> Slaves
        {
            get
            {
                // Returns null, not an empty list, when HasSlaves is false. Otherwise it returns
                // every axis whose MasterDrive refers to this instance.
                return HasSlaves ? axes.Where((ISafetyAxis a) => a.MasterDrive == this).ToList() : null;
            }
        }

        [ExcludeFromPlausibilityCheck]
        public IDoubleValueData Tolerance
        {
            get
            {
                return IsLinear ? ToleranceLinear : ToleranceRotatory;
            }
        }

        public IEnumValueData Type
        {
            get
            {
                // Uses the same 1-based indexing and null fallback as Coupling and DriveId.
                return machineData.AxisTypes.Count >= SafeGridAxisNumber
                    ? machineData.AxisTypes[(int)(SafeGridAxisNumber - 1)] : null;
            }
        }

        /// <summary>
        ///     Gets the underlying axis.
        /// </summary>
        public ISafetyDrive Drive
        {
            get { return drive; }
            private set
            {
                // Assigning the same drive again does nothing. A different drive, or null,
                // refreshes every property derived from the drive.
                if (ReferenceEquals(drive, value))
                {
                    return;
                }

                drive = value;

                FirePropertyChangedForDrive();
            }
        }

        public void SetUsedDriveNumber(uint driveNumber)
        {
            // Writes to the drive only when one is attached and the number differs.
            // ResetToDefaults writes 0, and ResetIfUnused treats 0 as unused. Parameter edits
            // write SafeGridAxisNumber.
            if (Drive != null && Drive.UsedDriveNumber != driveNumber)
            {
                Drive.UsedDriveNumber = driveNumber;
            }
        }

        /// <summary>
        /// Gets all Safe Grid relevant values
        /// </summary>
        public IDictionary<string, string> GetValues()
        {
            // Returns a snapshot of each registered value's current string, keyed by the same
            // names SetValues accepts.
            return changeableValues.ToDictionary(p => p.Key, p => p.Value.CurrentValue);
        }

        /// <summary>
        /// Set Safe Grid relevant values
        /// </summary>
        /// <returns><c>true</c> if values are successfully set and changed otherwise <c>false</c></returns>
        public bool SetValues(IDictionary<string, string> values)
        {
            // Ignores keys that are not in the registry. A value counts as changed only if its
            // string differs from the current one, so passing in the output of GetValues returns
            // false.
            bool valuesChanged = false;

            foreach (var value in values)
            {
                IValueData changeableValue;
                if (changeableValues.TryGetValue(value.Key, out changeableValue) && changeableValue.CurrentValue != value.Value)
                {
                    changeableValue.CurrentValue = value.Value;
                    valuesChanged = true;
                }
            }

            return valuesChanged;
        }

        public uint DriveNumberControllerWide
        {
            get
            {
                return Drive?.DriveNumberInController ?? 0;
            }
        }

        public void AttachDrive(ISafetyDrive newDrive)
        {
            // The drive must be set first, because IsSlave reads Drive. The master is the internal
            // axis whose Drive is this drive's NodeMasterDrive, or null if there is none. For a
            // non-slave drive, MasterDrive is left as it was.
            Drive = newDrive;
            if (IsSlave)
            {
                MasterDrive = axes.OfType<ISafetyAxisInternal>().FirstOrDefault((ISafetyAxisInternal a) => a.Drive == Drive.NodeMasterDrive);
            }
            if (!ValuesReadOnly)
            {
                // Refreshes the parameter values from the parameter and metadata access only when
                // values are editable.
                UpdateParameterObject(ParameterAccess, MetadataAccess, false, false);
            }
        }

        public void DetachDrive()
        {
            // Clears the drive and the master, which raises their notifications. When values are
            // editable, it restores defaults and sets the used drive number through
            // ResetToDefaults.
            Drive = null;
            MasterDrive = null;
            if (!ValuesReadOnly)
            {
                ResetToDefaults();
            }
        }

        public void ResetIfUnused()
        {
            // Resets only when a drive is attached and its UsedDriveNumber is 0. Without a drive
            // the comparison is false, so nothing happens.
            if (Drive?.UsedDriveNumber == 0)
            {
                ResetToDefaults();
            }
        }

        public IDoubleValueData ReducedVelocityLinear { get; }

        public IDoubleValueData ReducedVelocityRotatory { get; }

        public IDoubleValueData ReducedVelocityT1Linear { get; }

        public IDoubleValueData ReducedVelocityT1Rotatory { get; }

        public IDoubleValueData ReferenceAdjustmentPositionLinear { get; }

        public IDoubleValueData ReferenceAdjustmentPositionRotatory { get; }

        public IDoubleValueData ToleranceLinear { get; }

        public IDoubleValueData ToleranceRotatory { get; }

        public override string ToString()
        {
            return "Name: " + Name + ", RobotName: " + RobotName + ", SafeGridAxisNumber: " + SafeGridAxisNumber
                + ", DriveNumber: " + DriveNumber + ", NodeNumber: " + NodeNumber;
        }

        internal void FireStopGroupChanges()
        {
            // Raises change notifications for all six group flags, so bindings refresh when group
            // membership changes outside this axis.
            FirePropertyChanged(() => MonitorSafetyStopAxisGroup1Enabled);
            FirePropertyChanged(() => MonitorSafetyStopAxisGroup2Enabled);
            FirePropertyChanged(() => MonitorSafetyStopAxisGroup3Enabled);
            FirePropertyChanged(() => MonitorSafetyStopAxisGroup4Enabled);
            FirePropertyChanged(() => MonitorSafetyStopAxisGroup5Enabled);
            FirePropertyChanged(() => MonitorSafetyStopAxisGroup6Enabled);
        }

        private void FirePropertyChangedForDrive()
        {
            // These are the properties read from Drive that are refreshed when the drive changes.
            // A new property derived from the drive needs an entry here for its bindings to
            // update.
            FirePropertyChanged(() => Name);
            FirePropertyChanged(() => NodeNumber);
            FirePropertyChanged(() => DriveNumber);
            FirePropertyChanged(() => DriveNumberControllerWide);
            FirePropertyChanged(() => InterpolatorAxisNumber);
            FirePropertyChanged(() => IsSlave);
            FirePropertyChanged(() => IsMaster);
            FirePropertyChanged(() => IsLinear);
            FirePropertyChanged(() => CurrentType);
            FirePropertyChanged(() => IsExternalAxis);
            FirePropertyChanged(() => IsCouplingAxis);
            FirePropertyChanged(() => IsSimulatedAxis);
            FirePropertyChanged(() => IsUsed);
            FirePropertyChanged(() => AxisName);
            FirePropertyChanged(() => RobotName);
            FirePropertyChanged(() => DriveName);
            FirePropertyChanged(() => AllowsPositionMonitoring);
            FirePropertyChanged(() => HasSlaves);
        }

        private int GetCouplingGroupIndex()
        {
            // Collects the non-blank coupling group ids of all axes, in list order.
            List<string> refCouplingGroupCount = axes.Cast<Axis>()
                .Select(axis => axis?.Drive?.CouplingGroupId).Where(id => !id.IsNullOrWhiteSpace()).ToList();

            // Only a group shared by more than one axis gets a number. The number is the 1-based
            // position of the id among the distinct ids. Example: ids [C, A, A] give the A axes
            // index 2. The C axis has no partner, so it gets NoCouplingGroupIndex, but it still
            // takes position 1.
            if (drive?.CouplingGroupId != null && refCouplingGroupCount.FindAll(id => id
                .Equals(drive?.CouplingGroupId)).Count > 1)
            {
                return refCouplingGroupCount.Distinct().ToList().IndexOf(drive?.CouplingGroupId) + 1;
            }

            return SafetyConfigConstants.NoCouplingGroupIndex;
        }

        private bool GetSafetyStopGroupValue(int groupNumber)
        {
            // groupNumber is 1-based, so group 1 reads stopGroups[0].
            return stopGroups[groupNumber - 1].IsAxisAssigned(this);
        }

        private void OnAxisMonitoringParameterValueChanged(object obj, EventArgs e)
        {
            // Order: raise the public event, mark the drive as used if the value really changed,
            // then synchronize masters and slaves. A sender that is not IValueData skips the used
            // marking.
            AxisMonitoringParameterValueChanged?.Invoke(obj, e);
            SetUsedDriveNumberOnValueChange(obj as IValueData);
            SynchronizeMasterSlaveDrives();
        }

        private void OnAxisReferenceAdjustmentParameterValueChanged(object obj, EventArgs e)
        {
            // Same order as the monitoring handler, but raises
            // AxisReferenceAdjustmentParameterValueChanged.
            AxisReferenceAdjustmentParameterValueChanged?.Invoke(obj, e);
            SetUsedDriveNumberOnValueChange(obj as IValueData);
            SynchronizeMasterSlaveDrives();
        }

        private void OnSetToDefault(object o, Common.EventArgs<string> e)
        {
            ValueSetToDefaultEvent?.Invoke(this, e);
        }

        private void ResetToDefaults()
        {
            // WorkspaceAxisCountMax comes from a new GeneralParameter. The rotational reference
            // default is looked up with the id built from that count, not from SafeGridAxisNumber.
            uint? axisCount = new GeneralParameter().WorkspaceAxisCountMax;
            // Resets the ramp values and all of the machine data values, plus the rotational
            // reference when a regulator is present.
            List<IValueData> valueDatas = new List<IValueData>() {
                RampStopGroup, BrakeRampGradient
            };
            valueDatas.AddRange(machineData.Values);
            if (defaultValueRegulator != null && axisCount != null)
            {
                double refPosData = defaultValueRegulator.GetDefaultValue(adjustmentMonitoringParam
                    .GetAxisReferenceRotatoryId(axisCount.Value));
                // Assigns the default and reports its label only when the current value differs,
                // so an unchanged value raises no ValueSetToDefaultEvent.
                if (!ReferenceAdjustmentPositionRotatory.Value.Equals(refPosData))
                {
                    ReferenceAdjustmentPositionRotatory.Value = refPosData;
                    ValueSetToDefaultEvent?.Invoke(this, new Common.EventArgs<string>(ReferenceAdjustmentPositionRotatory.Label));
                }
                valueDatas.Add(ReferenceAdjustmentPositionRotatory);
            }
            // Defaults are written first, then the parameter object is refreshed. The used drive
            // number is cleared last, which marks the axis as unused.
            ResetParameterObjectToDefaults(ParameterAccess, MetadataAccess, valueDatas);
            UpdateParameterObject(ParameterAccess, MetadataAccess, true, true);
            SetUsedDriveNumber(0U);
        }

        private void SetSafetyStopGroupValue(int groupNumber, bool value, string propertyName)
        {
            if (value)
            {
                // Assigns or unassigns the axis in the 1-based group, then marks the drive as used
                // even when the axis was removed from the group.
                stopGroups[groupNumber - 1].AssignAxis(this);
            }
            else
            {
                stopGroups[groupNumber - 1].UnAssignAxis(this);
            }

            SetUsedDriveNumber(SafeGridAxisNumber);
            // Notifies the changed group flag and IsSafetyStopEnabled together, because the
            // aggregate can change with any group.
            DelayedFirePropertyChanged(propertyName, nameof(IsSafetyStopEnabled));
        }

        private void SetUsedDriveNumberOnValueChange(IValueData valueData)
        {
            // Only a real value change marks the drive as used. A null or unchanged value leaves
            // UsedDriveNumber as it is.
            if (valueData != null && valueData.ValueHasChanged)
            {
                SetUsedDriveNumber(SafeGridAxisNumber);
            }
        }

        private void SynchronizeMasterSlaveDrives()
        {
            // Skipped while the object is updating, so refreshes from UpdateParameterObject do not
            // start synchronization.
            if (IsUpdating)
            {
                return;
            }

            // An axis that is neither a slave nor has slaves has nothing to synchronize. For all
            // others, the view model synchronizes the master and slave values.
            if (!IsSlave && !HasSlaves)
            {
                return;
            }
            ViewModel.SynchronizeMasterSlaves();
        }
    }
}
