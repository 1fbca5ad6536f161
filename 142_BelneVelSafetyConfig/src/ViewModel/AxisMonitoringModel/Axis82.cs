/*
 * Presents one numbered robot or external axis of a safety configuration as a bindable view model.
 * The constructor creates parameter value objects whose ids are derived from the axis number. It
 * routes their change callbacks into two events, one for reference adjustment values and one for
 * all other monitoring values, and the owning axis-data object listens to both. Coupling, drive id
 * and axis type are not owned here: they are looked up by position in lists of the shared machine
 * data, using the 1-based axis number minus one. Several properties choose between a linear and a
 * rotational variant by the axis type, and type changes are re-raised as property notifications
 * for the type-derived properties.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BelneVel.Common.Attributes;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Model;
using VD = BelneVel.SafetyConfig.ViewModel.ValueData;
using SG = BelneVel.SafetyConfig.SafeGridParameters;

namespace BelneVel.SafetyConfig.ViewModel.AxisMonitoringModel
{
    #region Classes

    /// <summary>
    /// Represents the view model for an axis that can be monitored.
    /// </summary>
    [UsesAutoNotify]
    internal class Axis82 : ParameterDataObject, 
                            IAxisPosition,
                            INamedObject,
                            ISafetyAxis
    {
        #region Constants and fields

        /// <summary>
        /// Coupling enum value that marks this axis as coupled; IsCouplingAxis compares the machine
        /// data coupling entry against it.
        /// </summary>
        public const uint CouplingValue = 66;
        /// <summary>
        /// Coupling enum value that IsUsed requires; an axis whose coupling holds any other value
        /// is left out of the owner's filtered axis view.
        /// </summary>
        public const uint NoCouplingValue = 77;
        /// <summary>
        /// Minimum gap between AxisPosition and AdjustmentPosition; MinRefDistance picks this or
        /// the rotational value by IsLinear.
        /// </summary>
        private const double MinRefDistanceLinear = 15.0;
        private const double MinRefDistanceRotational = 5.0;

        /// <summary>
        /// Shared machine data. Its per-axis lists are indexed with SafeGridAxisNumber - 1 and may
        /// be shorter than the axis number, in which case the lookups below return null.
        /// </summary>
        private readonly ISafetyMachineData machineData;

        /// <summary>
        /// Supplies the per-axis ids for the two reference positions and the reference group.
        /// </summary>
        private readonly SG.IAdjustmentMonitoringParameter adjustmentMonitoringParam = new SG.AdjustmentMonitoringParameter();

        /// <summary>
        /// Supplies the per-axis ids for the reduced velocities and the monitoring enable flag.
        /// </summary>
        private readonly SG.IReducedVelocityParameter reducedVelocityParam = new SG.ReducedVelocityParameter();

        /// <summary>
        /// Supplies the per-axis ids for the T1 velocities and the safety stop tolerances.
        /// </summary>
        private readonly SG.ISoftwareOptionsParameter softwareOptionsParam = new SG.SoftwareOptionsParameter82();

        /// <summary>
        /// Backing field for AdjustmentPosition; written only through the property so that a change
        /// notification is raised.
        /// </summary>
        private double adjustmentPosition;

        private double axisPosition;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="Axis82" /> class.
        /// </summary>
        /// <param name="viewModel">The parent view model.</param>
        /// <param name="parentAxisDataViewModel">The parent axis data model.</param>
        /// <param name="machineData">machine Data model</param>
        /// <param name="axisNumber">The number of the axis.</param>
        /// <value>
        /// The <see cref="Axis82" /> instance.
        /// </value>
        internal Axis82(
            ISafetyConfigBaseVM viewModel,
            ISafetyAxisData parentAxisDataViewModel,
            ISafetyMachineData machineData,
            int axisNumber)
            : base(viewModel)
        {
            // Both dependencies are required: Parent is exposed directly, and machineData backs
            // Coupling, DriveId and Type on every read.
            if (parentAxisDataViewModel == null)
            {
                throw new ArgumentNullException("parentAxisDataViewModel");
            }
            
            if (machineData == null)
            {
                throw new ArgumentNullException("machineData");
            }

            this.Parent = parentAxisDataViewModel;

            this.machineData = machineData;

            // Callers pass 1-based numbers, so the list lookups below subtract one.
            this.SafeGridAxisNumber = (uint)axisNumber;

            // Reference adjustment values report through
            // OnAxisReferenceAdjustmentParameterValueChanged, unlike the velocity, tolerance and
            // safety stop values further down. This lets the owner keep them in a separate
            // change-log entry.
            this.ReferenceAdjustmentPositionLinear = new VD.DoubleValueData(
                    this,
                    this.adjustmentMonitoringParam.GetAxisReferenceLinearId(this.SafeGridAxisNumber), 
                    false,
                    this.OnAxisReferenceAdjustmentParameterValueChanged);

            this.ReferenceAdjustmentPositionRotatory = new VD.DoubleValueData(
                    this, 
                    this.adjustmentMonitoringParam.GetAxisReferenceRotatoryId(this.SafeGridAxisNumber), 
                    false,
                    this.OnAxisReferenceAdjustmentParameterValueChanged);

            this.ReferenceGroup = new VD.UIntValueData(
                    this,
                    this.adjustmentMonitoringParam.GetAxisReferencePositionGroupId(this.SafeGridAxisNumber),
                    false,
                    this.OnAxisReferenceAdjustmentParameterValueChanged);

            // Both the linear and the rotational variant are created whatever the current type is.
            // ReducedVelocity picks one at each read, so a type change needs no re-creation.
            this.ReducedVelocityLinear = new VD.DoubleValueData(
                    this, 
                    this.reducedVelocityParam.GetAxisLinearId(this.SafeGridAxisNumber), 
                    false, 
                    this.OnAxisMonitoringParameterValueChanged);

            this.ReducedVelocityRotatory = new VD.DoubleValueData(
                    this, 
                    this.reducedVelocityParam.GetAxisRotatoryId(this.SafeGridAxisNumber), 
                    false, 
                    this.OnAxisMonitoringParameterValueChanged);

            this.ReducedVelocityT1Linear = new VD.DoubleValueData(
                    this,
                    this.softwareOptionsParam.GetMaxVelocityT1LinearId(this.SafeGridAxisNumber),
                    false,
                    this.OnAxisMonitoringParameterValueChanged);

            this.ReducedVelocityT1Rotatory = new VD.DoubleValueData(
                    this,
                    this.softwareOptionsParam.GetMaxVelocityT1RotatoryId(this.SafeGridAxisNumber),
                    false,
                    this.OnAxisMonitoringParameterValueChanged);

            this.MonitoringEnabled = new VD.EnumValueData(
                    this,
                    this.reducedVelocityParam.GetAxisEnabledId(this.SafeGridAxisNumber),
                    false,
                    this.OnAxisMonitoringParameterValueChanged);

            // These ids are built as strings from the axis number, e.g. axis 3 in group 1 gives
            // SafetyStop\Axisgroup1_Axis3_MonitorSafetyStop. Unlike the other value objects, they
            // pass true as the third argument.
            this.MonitorSafetyStopAxisGroup1 = new VD.EnumValueData(
                    this, 
                    "SafetyStop\\Axisgroup1_Axis" + this.SafeGridAxisNumber + "_MonitorSafetyStop", 
                    true, 
                    this.OnAxisMonitoringParameterValueChanged);

            this.MonitorSafetyStopAxisGroup2 = new VD.EnumValueData(
                    this, 
                    "SafetyStop\\Axisgroup2_Axis" + this.SafeGridAxisNumber + "_MonitorSafetyStop", 
                    true, 
                    this.OnAxisMonitoringParameterValueChanged);

            this.MonitorSafetyStopAxisGroup3 = new VD.EnumValueData(
                    this, 
                    "SafetyStop\\Axisgroup3_Axis" + this.SafeGridAxisNumber + "_MonitorSafetyStop", 
                    true, 
                    this.OnAxisMonitoringParameterValueChanged);

            this.MonitorSafetyStopAxisGroup4 = new VD.EnumValueData(
                    this, 
                    "SafetyStop\\Axisgroup4_Axis" + this.SafeGridAxisNumber + "_MonitorSafetyStop", 
                    true,
                    this.OnAxisMonitoringParameterValueChanged);

            this.MonitorSafetyStopAxisGroup5 = new VD.EnumValueData(
                    this, 
                    "SafetyStop\\Axisgroup5_Axis" + this.SafeGridAxisNumber + "_MonitorSafetyStop", 
                    true, 
                    this.OnAxisMonitoringParameterValueChanged);

            this.MonitorSafetyStopAxisGroup6 = new VD.EnumValueData(
                    this, 
                    "SafetyStop\\Axisgroup6_Axis" + this.SafeGridAxisNumber + "_MonitorSafetyStop", 
                    true, 
                    this.OnAxisMonitoringParameterValueChanged);

            this.ToleranceLinear = new VD.DoubleValueData(
                this,
                this.softwareOptionsParam.GetSafetyStopToleranceLinearId(this.SafeGridAxisNumber),
                false,
                this.OnAxisMonitoringParameterValueChanged);

            this.ToleranceRotatory = new VD.DoubleValueData(
                this,
                this.softwareOptionsParam.GetSafetyStopToleranceRotatoryId(this.SafeGridAxisNumber),
                false,
                this.OnAxisMonitoringParameterValueChanged);

            // Listens to its own notifications to re-raise Name and IsSafetyStopEnabled; see
            // OnParameterAccessPropertyChanged.
            this.PropertyChanged += this.OnParameterAccessPropertyChanged;

            // Type is null when the machine data lists fewer axis types than this axis number, so
            // the subscription is skipped in that case.
            if (this.Type != null)
            {
                this.Type.ValueChanged += this.OnAxisTypeChanged;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// 1-based axis number. It is used both to derive parameter ids and, minus one, to index
        /// the machine data lists.
        /// </summary>
        public uint SafeGridAxisNumber { get; }

        /// <summary>
        /// Determines whether the current axis position is valid.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the current axis position is valid; otherwise, <c>false</c>.
        /// </value>
        /// <remarks>The axis position is valid, if it has a specified minimum difference to the axis referene position.</remarks>
        [PropertyDependsOn(nameof(AxisPosition), nameof(AdjustmentPosition), nameof(MinRefDistance))]
        public bool AxisPositionIsValid
            => Math.Abs(this.AxisPosition - this.AdjustmentPosition) >= this.MinRefDistance;

        #region Availability for KSS 8.3

        /// <inheritdoc />
        [Obsolete("Implementation is available only for KSS 8.3 and above.")]
        public IUIntValueData BrakeTime => null;

        /// <inheritdoc />
        public IEnumValueData Coupling
        {
            // The guard compares Count with the 1-based number: with 6 entries, axis 6 reads index
            // 5 and axis 7 returns null.
            get
            {
                if (this.machineData.AxisCoupling.Count < this.SafeGridAxisNumber)
                {
                    return null;
                }

                return this.machineData.AxisCoupling[(int)this.SafeGridAxisNumber - 1];
            }
        }

        public string CurrentType
        {
            get
            {
                // Label of the current type entry, or null when the machine data has no type entry
                // for this axis.
                if (this.machineData.AxisTypes.Count < this.SafeGridAxisNumber)
                {
                    return null;
                }

                return this.machineData.AxisTypes[(int)this.SafeGridAxisNumber - 1].CurrentEnumValue.Label;
            }
        }

        /// <inheritdoc />
        public IUIntValueData DriveId
        {
            get
            {
                // Same bounds rule as Coupling: returns null when AxisIds has fewer entries than
                // the axis number.
                if (this.machineData.AxisIds.Count < this.SafeGridAxisNumber)
                {
                    return null;
                }

                return this.machineData.AxisIds[(int)this.SafeGridAxisNumber - 1];
            }
        }

        /// <summary>
        /// The number is formatted with the invariant culture, so axis 12 always yields "12"
        /// whatever the UI culture.
        /// </summary>
        public string DriveName => this.SafeGridAxisNumber.ToString(CultureInfo.InvariantCulture);

        /// <inheritdoc />
        [Obsolete("Implementation is available only for KSS 8.3 and above.")]
        public uint DriveNumber => 0U;

        /// <inheritdoc />
        [Obsolete("Implementation is available only for KSS 8.3 and above.")]
        public bool HasSlaves => false;

        /// <inheritdoc />
        public int InterpolatorAxisNumber => this.DriveId != null ? (int)this.DriveId.Value : 0;

        /// <inheritdoc />
        public bool IsCouplingAxis => this.Coupling != null && this.Coupling.Value == CouplingValue;

        /// <summary>
        /// Numbers 1 to 6 count as robot axes; 7 and above are external.
        /// </summary>
        public bool IsExternalAxis => this.SafeGridAxisNumber > 6;

        /// <summary>
        /// Linear only when the type entry exists, has a current value, and that value is 1. A
        /// missing type therefore makes every linear/rotational choice fall to the rotational
        /// variant.
        /// </summary>
        public bool IsLinear => this.Type?.CurrentEnumValue != null && this.Type.CurrentEnumValue.Value == 1U;

        /// <inheritdoc />
        [Obsolete("Implementation is available only for KSS 8.3 and above.")]
        public bool IsMaster => true;
        
        /// <summary>
        /// True when any group flag is set. Groups 3 to 6 are only read when the group 3 object is
        /// non-null.
        /// </summary>
        public bool IsSafetyStopEnabled => this.MonitorSafetyStopAxisGroup1.CurrentBoolValue
                                           || this.MonitorSafetyStopAxisGroup2.CurrentBoolValue
                                           || (this.MonitorSafetyStopAxisGroup3 != null
                                               && (this.MonitorSafetyStopAxisGroup3.CurrentBoolValue
                                                   || this.MonitorSafetyStopAxisGroup4.CurrentBoolValue
                                                   || this.MonitorSafetyStopAxisGroup5.CurrentBoolValue
                                                   || this.MonitorSafetyStopAxisGroup6.CurrentBoolValue));
        #endregion

        /// <inheritdoc />
        [Obsolete("Implementation is available only for KSS 8.3 and above.")]
        public bool IsSlave => false;

        #region Availability for KSS 8.3

        /// <inheritdoc />
        [Obsolete("Implementation is available only for KSS 8.3 and above.")]
        public ISafetyAxis MasterDrive => null;

        /// <summary>
        /// Feeds AxisPositionIsValid. For a linear axis at 100 with adjustment position 90, the
        /// difference 10 is below 15, so the position is invalid. A rotational axis with the same
        /// numbers passes, since 10 &gt;= 5.
        /// </summary>
        public double MinRefDistance => this.IsLinear ? MinRefDistanceLinear : MinRefDistanceRotational;

        public IEnumValueData MonitorSafetyStopAxisGroup1 { get; internal set; }

        /// <summary>
        /// Bool facade over the group 1 value object for binding. Reads and writes go straight to
        /// its CurrentBoolValue, and nothing is cached here.
        /// </summary>
        public bool MonitorSafetyStopAxisGroup1Enabled
        {
            get
            {
                return this.MonitorSafetyStopAxisGroup1.CurrentBoolValue;
            }

            set
            {
                this.MonitorSafetyStopAxisGroup1.CurrentBoolValue = value;
            }
        }

        public IEnumValueData MonitorSafetyStopAxisGroup2 { get; internal set; }

        /// <summary>
        /// Same facade pattern as group 1, for group 2.
        /// </summary>
        public bool MonitorSafetyStopAxisGroup2Enabled
        {
            get
            {
                return this.MonitorSafetyStopAxisGroup2.CurrentBoolValue;
            }

            set
            {
                this.MonitorSafetyStopAxisGroup2.CurrentBoolValue = value;
            }
        }

        public IEnumValueData MonitorSafetyStopAxisGroup3 { get; internal set; }

        public bool MonitorSafetyStopAxisGroup3Enabled
        {
            get
            {
                return this.MonitorSafetyStopAxisGroup3.CurrentBoolValue;
            }

            set
            {
                this.MonitorSafetyStopAxisGroup3.CurrentBoolValue = value;
            }
        }

        public IEnumValueData MonitorSafetyStopAxisGroup4 { get; internal set; }

        public bool MonitorSafetyStopAxisGroup4Enabled
        {
            get
            {
                return this.MonitorSafetyStopAxisGroup4.CurrentBoolValue;
            }

            set
            {
                this.MonitorSafetyStopAxisGroup4.CurrentBoolValue = value;
            }
        }

        public IEnumValueData MonitorSafetyStopAxisGroup5 { get; internal set; }

        public bool MonitorSafetyStopAxisGroup5Enabled
        {
            get
            {
                return this.MonitorSafetyStopAxisGroup5.CurrentBoolValue;
            }

            set
            {
                this.MonitorSafetyStopAxisGroup5.CurrentBoolValue = value;
            }
        }

        public IEnumValueData MonitorSafetyStopAxisGroup6 { get; internal set; }

        public bool MonitorSafetyStopAxisGroup6Enabled
        {
            get
            {
                return this.MonitorSafetyStopAxisGroup6.CurrentBoolValue;
            }

            set
            {
                this.MonitorSafetyStopAxisGroup6.CurrentBoolValue = value;
            }
        }

        /// <summary>
        /// Per-axis reduced velocity enable flag; its id comes from the reduced velocity parameter
        /// set, and its changes count as monitoring changes.
        /// </summary>
        public IEnumValueData MonitoringEnabled { get; internal set; }

        /// <inheritdoc />
        [Obsolete("Implementation is available only for KSS 8.3 and above.")]
        public uint NodeNumber => 0U;

        /// <summary>
        /// Owning axis data object given to the constructor; it is checked for null there.
        /// </summary>
        public ISafetyAxisData Parent { get; }

        /// <summary>
        /// Resolves to ReducedVelocityLinear or ReducedVelocityRotatory by IsLinear at each read;
        /// both underlying objects are also exposed as properties of their own.
        /// </summary>
        [ExcludeFromPlausibilityCheck]
        public IDoubleValueData ReducedVelocity => this.IsLinear ? this.ReducedVelocityLinear : this.ReducedVelocityRotatory;

        /// <summary>
        /// Same linear/rotational selection as ReducedVelocity, over the T1 velocity values.
        /// </summary>
        [ExcludeFromPlausibilityCheck]
        public IDoubleValueData ReducedVelocityT1 => this.IsLinear ? this.ReducedVelocityT1Linear : this.ReducedVelocityT1Rotatory;

        /// <summary>
        /// Created in the constructor from the adjustment monitoring ids; its changes count as
        /// reference adjustment changes.
        /// </summary>
        public IUIntValueData ReferenceGroup { get; internal set; }

        public string RobotName => null;

        /// <inheritdoc />
        [Obsolete("Implementation is available only for KSS 8.3 and above.")]
        public ICollection<ISafetyAxis> Slaves => null;

        public IDoubleValueData BrakeRampGradient => null;

        [Obsolete("Implementation is available only for KSS 8.5 and above.")]
        public bool IsRampStopApproved => false;
        
        public IUIntValueData RampStopGroup => null;

        [ExcludeFromPlausibilityCheck]
        public IDoubleValueData Tolerance => this.IsLinear ? this.ToleranceLinear : this.ToleranceRotatory;

        /// <summary>
        /// Returns the shared machine data entry itself, not a copy. Handlers attached here by this
        /// constructor and by the owner's view refresh therefore see changes made anywhere.
        /// </summary>
        public IEnumValueData Type
        {
            get
            {
                if (this.machineData.AxisTypes.Count < this.SafeGridAxisNumber)
                {
                    return null;
                }

                return this.machineData.AxisTypes[(int)this.SafeGridAxisNumber - 1];
            }
        }

        #endregion

        #region Properties, value-based

        #region Configurable values

        /// <summary>
        /// Backing value objects for the linear/rotational selectors; get-only and created once in
        /// the constructor.
        /// </summary>
        public IDoubleValueData ReducedVelocityLinear { get; }

        public IDoubleValueData ReducedVelocityRotatory { get; }

        public IDoubleValueData ReducedVelocityT1Linear { get; }

        public IDoubleValueData ReducedVelocityT1Rotatory { get; }

        public IDoubleValueData ReferenceAdjustmentPositionLinear { get; }

        public IDoubleValueData ReferenceAdjustmentPositionRotatory { get; }

        public IDoubleValueData ToleranceLinear { get; }

        public IDoubleValueData ToleranceRotatory { get; }

        #endregion

        #endregion

        #region Summary properties

        /// <summary>
        /// Plain value rather than a parameter object; AxisPositionIsValid compares it against
        /// AxisPosition.
        /// </summary>
        public double AdjustmentPosition
        {
            get
            {
                return this.adjustmentPosition;
            }

            set
            {
                // Notifies even when the new value equals the old one. AxisPositionIsValid lists
                // this property among its dependencies.
                this.adjustmentPosition = value;
                this.FirePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the position of current axis.
        /// </summary>
        /// <value>
        /// The position of the current axis.
        /// </value>
        public double AxisPosition
        {
            get
            {
                return this.axisPosition;
            }

            set
            {
                this.axisPosition = value;
                this.FirePropertyChanged();
            }
        }

        /// <summary>
        /// Localized default name with the axis number filled in, looked up on every read. It is
        /// re-notified when ParameterAccess changes.
        /// </summary>
        public string Name => this.ViewModel.Resources.GetString(this, "AxisDefaultName", this.SafeGridAxisNumber);

        /// <inheritdoc />
        [Obsolete("Implementation is available only for KSS 8.3 and above.")]
        public bool IsSimulatedAxis => false;

        /// <inheritdoc />
        [Obsolete("Implementation is available only for KSS 8.3 and above.")]
        public int CouplingGroupIndex => SafetyConfigConstants.NoCouplingGroupIndex;
        
        /// <summary>
        /// Selects the linear or rotational reference position by IsLinear at each read.
        /// </summary>
        [ExcludeFromPlausibilityCheck]
        public IDoubleValueData ReferenceAdjustmentPosition => this.IsLinear
                                                                   ? this.ReferenceAdjustmentPositionLinear
                                                                   : this.ReferenceAdjustmentPositionRotatory;

        /// <inheritdoc />
        public bool IsUsed
        {
            get
            {
                // Axis 4 is excluded when A4Fix is set, and axis 5 when A5Link is set. All other
                // numbers go straight to the drive and coupling test.
                switch (this.SafeGridAxisNumber)
                {
                    case 4:
                        if (this.machineData.A4Fix.CurrentBoolValue)
                        {
                            return false;
                        }

                        break;
                    case 5:
                        if (this.machineData.A5Link.CurrentBoolValue)
                        {
                            return false;
                        }

                        break;
                }

                // Used only with a positive drive id and a coupling equal to NoCouplingValue. For
                // example, a drive id of 0 or a coupling of CouplingValue both give false, which
                // removes the axis from the owner's filtered view.
                return this.DriveId != null && this.DriveId.Value > 0 && this.Coupling.Value == NoCouplingValue;
            }
        }

        /// <inheritdoc />
        [Obsolete("Implementation is available only for KSS 8.3 and above.")]
        public bool AllowsPositionMonitoring => false;

        /// <inheritdoc />
        [Obsolete("Implementation is available only for KSS 8.3 and above.")]
        public string AxisName => null;
        #endregion

        #region Events

        /// <summary>
        /// Raised with the sender and args of the value object that changed, so handlers still see
        /// which parameter fired.
        /// </summary>
        public event EventHandler<EventArgs> AxisMonitoringParameterValueChanged;
        public event EventHandler<EventArgs> AxisReferenceAdjustmentParameterValueChanged;

        #endregion

        #endregion

        #region Private methods

        /// <summary>
        /// Relays the change callbacks of all non-reference value objects to
        /// AxisMonitoringParameterValueChanged; does nothing when no handler is attached.
        /// </summary>
        private void OnAxisMonitoringParameterValueChanged(object o, EventArgs e)
        {
            this.AxisMonitoringParameterValueChanged?.Invoke(o, e);
        }

        /// <summary>
        /// Relays the change callbacks of the reference positions and reference group to
        /// AxisReferenceAdjustmentParameterValueChanged.
        /// </summary>
        private void OnAxisReferenceAdjustmentParameterValueChanged(object o, EventArgs e)
        {
            this.AxisReferenceAdjustmentParameterValueChanged?.Invoke(o, e);
        }

        /// <summary>
        /// Type lives in the shared machine data, so its change does not pass through this object's
        /// own notifications. This handler re-raises the two properties that read it directly.
        /// </summary>
        private void OnAxisTypeChanged(object o, EventArgs args)
        {
            this.FirePropertyChanged(nameof(this.IsLinear));
            this.FirePropertyChanged(nameof(this.CurrentType));
        }

        /// <summary>
        /// Re-raises Name when ParameterAccess changes, and IsSafetyStopEnabled for the
        /// DummyNotifyPropertyName notification; other property names are ignored.
        /// </summary>
        private void OnParameterAccessPropertyChanged(object o, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(this.ParameterAccess))
            {
                this.FirePropertyChanged(nameof(this.Name));
            }
            else if (e.PropertyName == DummyNotifyPropertyName)
            {
                this.FirePropertyChanged(nameof(this.IsSafetyStopEnabled));
            }
        }

        #endregion
    }

    #endregion
}
