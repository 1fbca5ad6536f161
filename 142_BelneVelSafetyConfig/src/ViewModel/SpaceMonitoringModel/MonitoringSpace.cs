namespace BelneVel.SafetyConfig.ViewModel.SpaceMonitoringModel
{
    using CoreUtil.Attributes;
    using CoreUtil.ExceptionHandling;
    using CoreUtil.Misc;
    using Interfaces;
    using BelneVel.Interfaces.Safety;
    using Model;
    using PlausibilityCheck;
    using SafeGridParameters;
    using SafetyConfig.Interfaces;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows.Data;
    using Common;
    using ValueData;

    [ExcludeFromAutomaticTestAttribute]
    internal class MonitoringSpace : ParameterDataObject, INamedObject, ISafetyMonitoringSpace, IAxisRangeMonitoring
    {
        private const int MaxMonitoringSpaceNameLength = 24;
        private const string MaxMonitoringSpaceNameLengthErrorKey = "Plausi_MaxMonitoringSpaceNameLength";
        private const string MonitoringSpaceNameErrorKey = "Plausi_EmptyMonitoringSpaceName";
        private readonly IList<ISafetyAxis> axes;
        private readonly IAxisListViewProvider axisListAxisListViewProvider;
        private readonly IRangeMonitoringParameter rangeMonitoringParam = new RangeMonitoringParameter(null);

        private ProtocolEntry parameterChangedEntry;

        internal MonitoringSpace(
            ISafetyConfigBaseVM viewModel, IList<ISafetyAxis> axes, ProtocolEntry parameterChangedEntry, int spaceIndex, IAxisListViewProvider axisListAxisListViewProvider)
            : base(viewModel)
        {
            if (axes == null)
            {
                throw new ArgumentNullException("axes");
            }

            this.axes = axes;
            this.axisListAxisListViewProvider = axisListAxisListViewProvider;
            this.parameterChangedEntry = parameterChangedEntry;
            this.Index = spaceIndex;
            this.SpaceNumber = spaceIndex + 1;

            // Length, Width and Height are derived from the min and max values. They are
            // re-announced when the dummy property name is raised.
            this.PropertyChanged += this.OnWorkspacePropertyChanged;

            // The default name comes from a resource key combined with the one-based space number.
            // Edits are checked by ErrorCheckFunction and limited to 24 characters.
            this.NameValue = new StringValueData(
                this,
                this.rangeMonitoringParam.MonitoringSpaceNameId,
                this.ViewModel.Resources,
                "MonitoringSpaceDefaultName",
                this.SpaceNumber.ToString(CultureInfo.InvariantCulture),
                this.ErrorCheckFunction,
                this.SpaceNumber,
                this.OnMonitoringSpaceParameterChanged,
                MaxMonitoringSpaceNameLength);

            // Parameter ids are looked up by the one-based space number, not by the zero-based
            // index.
            uint currentMonitoringSpaceIndex = Convert.ToUInt32(this.SpaceNumber);

            this.RangeType = new EnumValueData(
                this, this.rangeMonitoringParam.GetRangeTypeId(currentMonitoringSpaceIndex), false, this.OnMonitoringSpaceParameterChanged);

            this.RangeType.ValueChanged += this.OnRangeTypeChanged;

            this.StopAtBoundaries = new EnumValueData(
                this, this.rangeMonitoringParam.GetRobotStopsId(currentMonitoringSpaceIndex), false, this.OnMonitoringSpaceParameterChanged);

            this.IsProtectedSpace = new EnumValueData(
                this, this.rangeMonitoringParam.GetIsProtectedSpaceId(currentMonitoringSpaceIndex), false, this.OnMonitoringSpaceParameterChanged);

            this.StopOnMissingMasteringTest = new EnumValueData(
                this, this.rangeMonitoringParam.GetMonitoringStopId(currentMonitoringSpaceIndex), false, this.OnMonitoringSpaceParameterChanged);

            this.MaximumVelocityValidIf = new EnumValueData(
                this,
                this.rangeMonitoringParam.GetCheckCartesianSpeedInProtectedAreaId(currentMonitoringSpaceIndex),
                false,
                this.OnMonitoringSpaceParameterChanged);

            this.WorkspaceReference = new EnumValueData(
                this, this.rangeMonitoringParam.GetIsMovingSpaceId(currentMonitoringSpaceIndex), false, this.OnMonitoringSpaceParameterChanged);

            this.MaximumVelocity = new DoubleValueData(
                this, this.rangeMonitoringParam.GetCartVelId(currentMonitoringSpaceIndex), false, this.OnMonitoringSpaceParameterChanged);

            this.Activation = new EnumValueData(
                this, this.rangeMonitoringParam.GetActivationId(currentMonitoringSpaceIndex), false, this.OnMonitoringSpaceParameterChanged, this.IsActivationValueVisible);

            this.OriginX = new DoubleValueData(
                this, this.rangeMonitoringParam.GetOriginXId(currentMonitoringSpaceIndex), false, this.OnMonitoringSpaceParameterChanged);

            this.OriginY = new DoubleValueData(
                this, this.rangeMonitoringParam.GetOriginYId(currentMonitoringSpaceIndex), false, this.OnMonitoringSpaceParameterChanged);

            this.OriginZ = new DoubleValueData(
                this, this.rangeMonitoringParam.GetOriginZId(currentMonitoringSpaceIndex), false, this.OnMonitoringSpaceParameterChanged);

            this.OriginA = new DoubleValueData(
                this, this.rangeMonitoringParam.GetOriginAId(currentMonitoringSpaceIndex), false, this.OnMonitoringSpaceParameterChanged);

            this.OriginB = new DoubleValueData(
                this, this.rangeMonitoringParam.GetOriginBId(currentMonitoringSpaceIndex), false, this.OnMonitoringSpaceParameterChanged);

            this.OriginC = new DoubleValueData(
                this, this.rangeMonitoringParam.GetOriginCId(currentMonitoringSpaceIndex), false, this.OnMonitoringSpaceParameterChanged);

            this.XMin = new DoubleValueData(
                this, this.rangeMonitoringParam.GetRangeXMinId(currentMonitoringSpaceIndex), true, this.OnMonitoringSpaceParameterChanged);

            this.YMin = new DoubleValueData(
                this, this.rangeMonitoringParam.GetRangeYMinId(currentMonitoringSpaceIndex), true, this.OnMonitoringSpaceParameterChanged);

            this.ZMin = new DoubleValueData(
                this, this.rangeMonitoringParam.GetRangeZMinId(currentMonitoringSpaceIndex), true, this.OnMonitoringSpaceParameterChanged);

            this.XMax = new DoubleValueData(
               this, this.rangeMonitoringParam.GetRangeXMaxId(currentMonitoringSpaceIndex), true, this.OnMonitoringSpaceParameterChanged);

            this.YMax = new DoubleValueData(
                this, this.rangeMonitoringParam.GetRangeYMaxId(currentMonitoringSpaceIndex), true, this.OnMonitoringSpaceParameterChanged);

            this.ZMax = new DoubleValueData(
                this, this.rangeMonitoringParam.GetRangeZMaxId(currentMonitoringSpaceIndex), true, this.OnMonitoringSpaceParameterChanged);

            // Every space always has exactly 8 axis ranges, numbered 1 to 8. A change to any of
            // them goes through the same logging handler as the space's own values.
            var tmp = new List<ISafetySingleAxisRange>(8);

            for (uint i = 1; i <= 8; i++)
            {
                var singleAxisRange = new SingleAxisRange(this.ViewModel, this, axes, (uint)this.SpaceNumber, i);
                singleAxisRange.SingleAxisRangeValueChanged += this.OnMonitoringSpaceParameterChanged;
                tmp.Add(singleAxisRange);
            }

            // The list is read-only, so ranges are reassigned by changing their axis number, never
            // by adding or removing entries.
            this.Axes = tmp.AsReadOnly();
        }

        /// <summary>
        /// This constructor and the one below leave every value data null and the list provider
        /// unset. Name and IsCartesianSpace tolerate that; Length, Width, Height and the reset and
        /// default checks would throw.
        /// </summary>
        internal MonitoringSpace(ISafetyConfigBaseVM vm, IList<ISafetyAxis> axes, int spaceIndex) : this(vm, spaceIndex)
        {
            this.axes = axes;
        }

        internal MonitoringSpace(ISafetyConfigBaseVM vm, int spaceIndex) : base(vm)
        {
            this.Index = spaceIndex;
            this.SpaceNumber = spaceIndex + 1;
        }

        public event AxisMonitoringStateChangedEventHandler AxisMonitoringChanged;

        /// <summary>
        /// Returns the AxisRange for this space if it exists.
        /// </summary>
        /// <param name="axis">The axis.</param>
        /// <returns><c>null</c> or axisRange.</returns>
        public ISingleAxisRange GetAxisRange(ISafetyAxis axis)
        {
            // A null axis throws here, because its axis number is read before the lookup.
            return this.GetAxisRange(axis.SafeGridAxisNumber);
        }

        /// <summary>
        /// Returns the AxisRange for this space if it exists.
        /// </summary>
        /// <param name="axisIndex">Index of the axis.</param>
        /// <returns><c>null</c> or axisRange.</returns>
        public ISingleAxisRange GetAxisRange(uint axisIndex)
        {
            // Every element must implement ISingleAxisRange, or the cast throws. The first range
            // with a matching axis number wins; null means the axis is not monitored here.
            return (ISingleAxisRange)this.Axes.FirstOrDefault(axisRange => ((ISingleAxisRange)axisRange).AxisNumber.Value == axisIndex);
        }

        /// <summary>
        /// Returns if the axis with the passed index is monitored by this instance.
        /// </summary>
        /// <param name="axisIndex">Index of the axis.</param>
        /// <returns><c>True</c> if monitored, <c>false</c>if not.</returns>
        public bool GetIsAxisMonitored(uint axisIndex)
        {
            return this.GetAxisRange(axisIndex) != null;
        }

        public string Name
        {
            get
            {
                return this.NameValue == null ? string.Empty : this.NameValue.Value;
            }
        }

        public IEnumValueData Activation { get; internal set; }

        public IList<ISafetySingleAxisRange> Axes { get; internal set; }

        [ExcludeFromDataReflection]
        public ListCollectionView AxesView { get; private set; }

        /// <summary>
        /// Gets the type value for axis space monitorings.
        /// </summary>
        /// <value>The type value for axis space monitorings.</value>
        public uint AxisSpaceType
        {
            get
            {
                // Compared against RangeType.Value, together with the cartesian value 1.
                return 0;
            }
        }

        /// <summary>
        /// Gets the type value for cartesian space monitorings.
        /// </summary>
        /// <value>The type value for cartesian space monitorings.</value>
        public uint CartesianSpaceType
        {
            get
            {
                return 1;
            }
        }

        public double Height
        {
            get
            {
                // Example: ZMax 500 and ZMin -200 give 700. Nothing here keeps max above min, so
                // the result can be negative.
                return this.ZMax.Value - this.ZMin.Value;
            }
        }

        /// <summary>
        /// Gets the index of this space.
        /// </summary>
        /// <value>The index of this space.</value>
        /// <remarks> Zero based.</remarks>
        public int Index { get; internal set; }

        public bool IsCartesianSpace
        {
            get
            {
                // This is false while RangeType is null and for any value other than the cartesian
                // type value 1.
                return this.RangeType != null && this.RangeType.Value == this.CartesianSpaceType;
            }
        }

        public IEnumValueData IsProtectedSpace { get; internal set; }

        public double Length
        {
            get
            {
                return this.XMax.Value - this.XMin.Value;
            }
        }

        public IDoubleValueData MaximumVelocity { get; internal set; }

        public IEnumValueData MaximumVelocityValidIf { get; internal set; }

        /// <summary>
        /// The user defined name of this monitoring space.
        /// </summary>
        public ITypedValueData<string> NameValue { get; internal set; }

        public IDoubleValueData OriginA { get; internal set; }

        public IDoubleValueData OriginB { get; internal set; }

        public IDoubleValueData OriginC { get; internal set; }

        public IDoubleValueData OriginX { get; internal set; }

        public IDoubleValueData OriginY { get; internal set; }

        public IDoubleValueData OriginZ { get; internal set; }

        /// <summary>
        /// Gets the type of this instance. (see also <see cref="AxisSpaceType"/> and <see cref="CartesianSpaceType"/>)
        /// </summary>
        /// <value>The type of the monitoring value.</value>
        public IEnumValueData RangeType { get; internal set; }

        /// <summary>
        /// Gets the space number.
        /// </summary>
        /// <remarks> One based.</remarks>
        public int SpaceNumber { get; }

        /// <summary>
        /// Gets the type of the space of the monitoring space as readable text.
        /// </summary>
        /// <value>The type of the space.</value>
        public string SpaceType
        {
            get
            {
                // An IsProtectedSpace value of 0 means a working space; any other value means a
                // protected space.
                return this.IsProtectedSpace.Value == 0 ? this.ViewModel.Resources.Strings["WorkingSpace"] : this.ViewModel.Resources.Strings["ProtectedSpace"];
            }
        }

        public IEnumValueData StopAtBoundaries { get; internal set; }

        public IEnumValueData StopOnMissingMasteringTest { get; internal set; }

        public double Width
        {
            get
            {
                return this.YMax.Value - this.YMin.Value;
            }
        }

        public IEnumValueData WorkspaceReference { get; internal set; }

        /// <summary>
        /// The maximum X-value of the cartesian space.
        /// </summary>
        public IDoubleValueData XMax { get; internal set; }

        /// <summary>
        /// The minimum X-value of the cartesian space.
        /// </summary>
        public IDoubleValueData XMin { get; internal set; }

        /// <summary>
        /// The maximum Y-value of the cartesian space.
        /// </summary>
        public IDoubleValueData YMax { get; internal set; }

        /// <summary>
        /// The minimum Y-value of the cartesian space.
        /// </summary>
        public IDoubleValueData YMin { get; internal set; }

        /// <summary>
        /// The maximum Z-value of the cartesian space.
        /// </summary>
        public IDoubleValueData ZMax { get; internal set; }

        /// <summary>
        /// The minimum Z-value of the cartesian space.
        /// </summary>
        public IDoubleValueData ZMin { get; internal set; }

        /// <summary>
        /// Sets an axis as monitored or not monitored.
        /// </summary>
        /// <param name="axis">The axis.</param>
        /// <param name="value">Will be activated if true, deactivated else.</param>
        public void SetAxisAsMonitored(ISafetyAxis axis, bool value)
        {
            if (!value)
            {
                // If the axis has no range in this space, nothing is reset.
                this.GetAxisRange(axis)?.ResetValues();
            }
            else
            {
                // Check if enough single axis ranges are left
                List<SingleAxisRange> unusedAxis =
                    this.Axes.Where(axisRange => axisRange.AxisRef == null || !axisRange.AxisRef.IsUsed || axisRange.AxisRef.IsCouplingAxis || axisRange.AxisRef.IsSimulatedAxis)
                        .Cast<SingleAxisRange>()
                        .ToList();

                SingleAxisRange singleAxisRange = unusedAxis.FirstOrDefault();

                // Room is required for the master and all of its slaves, though only the master is
                // assigned here. The slaves get their ranges later, when masters and slaves are
                // synchronized. Example: an axis with 2 slaves needs 3 free ranges out of the 8.
                int numberOfNeededAxisRanges = axis.HasSlaves ? 1 + axis.Slaves.Count : 1;

                if (singleAxisRange != null && numberOfNeededAxisRanges <= unusedAxis.Count)
                {
                    // The range is reset before the new axis number is written, so it never keeps
                    // the previous axis's bounds.
                    singleAxisRange.ResetValues();
                    singleAxisRange.AxisNumber.Value = axis.SafeGridAxisNumber;
                }
                else
                {
                    this.ViewModel.RaiseSafetyConfigExceptionEvent(
                        new SafetyConfigException(
                            SafetyConfigExceptionType.MaximumNumberOfAxesPerMonitoringSpace,
                            LocalizableException.SeverityLevel.ERROR,
                            Axes.Count.ToString(CultureInfo.InvariantCulture)),
                        false);
                }
            }

            // This event is raised in every branch, including when no free range could be
            // assigned.
            this.AxisMonitoringChanged?.Invoke(new AxisMonitoringChangedEventArgs(axis.SafeGridAxisNumber, value));

            this.AxesView?.Refresh();
        }

        /// <summary>
        /// Resets all values of the cartesian monitoring to default.
        /// </summary>
        public void ResetCartesianSpace()
        {
            // This list of values must stay in step with the one checked in
            // CartesianSpaceIsDefault. Otherwise a reset space would not count as default.
            this.OriginX.ToDefault();
            this.OriginY.ToDefault();
            this.OriginZ.ToDefault();
            this.OriginA.ToDefault();
            this.OriginB.ToDefault();
            this.OriginC.ToDefault();

            this.XMax.ToDefault();
            this.XMin.ToDefault();
            this.YMax.ToDefault();
            this.YMin.ToDefault();
            this.ZMax.ToDefault();
            this.ZMin.ToDefault();

            this.WorkspaceReference.ToDefault();
        }

        /// <summary>
        /// Resets all values for axis specific monitoring to default.
        /// </summary>
        public void ResetAxisSpecificSpace()
        {
            foreach (ISafetySingleAxisRange singleAxisRange in this.Axes)
            {
                singleAxisRange.SetDefaultValues();
            }
        }

        /// <summary>
        /// Checks if the cartesian space values are default.
        /// </summary>
        /// <returns><c>True</c> if values are default, <c>false</c> otherwise.</returns>
        public bool CartesianSpaceIsDefault()
        {
            IDoubleValueData[] valueDatas = new[] { this.OriginX, this.OriginY, this.OriginZ, this.OriginA, this.OriginB, this.OriginC, this.XMax, this.XMin, this.YMax, this.YMin, this.ZMax, this.ZMin };

            if (valueDatas.Any(valueData => !this.IsValueDataDefault(valueData)))
            {
                return false;
            }

            // The workspace reference is compared by enum value rather than through
            // IsValueDataDefault.
            return this.WorkspaceReference.CurrentEnumValue == this.WorkspaceReference.DefaultEnumValue;
        }

        /// <summary>
        /// Checks if the axis specific values are default.
        /// </summary>
        /// <returns><c>True</c> if values are default, <c>false</c> otherwise.</returns>
        public bool AxisSpecificSpaceIsDefault()
        {
            foreach (ISingleAxisRange singleAxisRange in this.Axes)
            {
                // One range with a non-default axis number or bound makes the whole space count as
                // non-default.
                if (singleAxisRange.AxisNumber.CurrentValue != singleAxisRange.AxisNumber.DefaultValueString)
                {
                    return false;
                }

                IDoubleValueData[] valueDatas = new[]
                                      {
                                          singleAxisRange.LowerBoundLinear,
                                          singleAxisRange.LowerBoundRotatory,
                                          singleAxisRange.UpperBoundLinear,
                                          singleAxisRange.UpperBoundRotatory
                                      };

                if (valueDatas.Any(valueData => !this.IsValueDataDefault(valueData)))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Determines whether [is value data default] [the specified value data].
        /// </summary>
        /// <param name="valueData">The value data.</param>
        /// <returns><c>true</c> if [is value data default] [the specified value data]; otherwise, <c>false</c>.</returns>
        private bool IsValueDataDefault(IValueData valueData)
        {
            return valueData.CurrentValue == valueData.DefaultValueString;
        }

        /// <summary>
        /// Updates the axes view.
        /// </summary>
        public void UpdateAxesView()
        {
            this.AxesView?.Refresh();
            // Axes is always announced. AxesView is announced only after it exists, because it
            // stays null without a list provider.
            FirePropertyChanged(() => this.Axes);
            if (this.AxesView != null)
            {
                FirePropertyChanged(() => this.AxesView);
            }
        }

        /// <summary>
        /// Synchronizes the masters with its slaves.<para/>
        /// Slaves of this space are being monitored, if their masters are being monitored.<para/>
        /// If slave is being monitored their lower and upper bounds are synchronized to the master's ones.<para/>
        /// If slave is currently monitored but the master no longer is, the monitoring of the slave will be deactivated as well.<para/>
        /// Said slave will be returned then. Master and slave axes will be returned if their limits are synchronized.<para/>
        /// </summary>
        /// <returns>IEnumerable&lt;ISafetyAxis&gt;.</returns>
        public IEnumerable<ISafetyAxis> SynchronizeMastersWithSlaves()
        {
            return this.SynchronizeMastersWithSlaves(this.Axes);
        }

        internal void CreateAxisViewmodels()
        {
            // Without a provider AxesView stays null, which is why every use of it is
            // null-conditional.
            if (this.axisListAxisListViewProvider == null)
            {
                return;
            }

            this.AxesView = this.axisListAxisListViewProvider.CreateSpaceMonitoringAxesViewmodel(this.axes, this, this.ViewModel);
        }

        internal ISingleAxisRange GetAxisRange(IList<ISafetySingleAxisRange> axisList, ISafetyAxis axisToBeFound)
        {
            return (ISingleAxisRange)axisList.FirstOrDefault(axisRange => ((ISingleAxisRange)axisRange).AxisNumber.Value == axisToBeFound.SafeGridAxisNumber);
        }

        /// <summary>
        /// Called when [monitoring space parameter changed].
        /// </summary>
        /// <param name="s">The sender.</param>
        /// <param name="args">The <see cref="EventArgs"/> instance containing the event data.</param>
        internal void OnMonitoringSpaceParameterChanged(object s, EventArgs args)
        {
            if (!ParameterAccess.LogChanges)
            {
                return;
            }

            // The sender must implement IInternalValueData, otherwise this cast throws. No cast
            // happens when logging is off.
            var param = (IInternalValueData)s;

            string parentName;

            // A value owned by an axis range is logged under this space's name; other values use
            // their own parent name.
            if (param.Owner is SingleAxisRange)
            {
                parentName = this.Name;
            }
            else
            {
                parentName = param.ParentName;
            }

            // Each space keeps a single change-log entry. The first change creates it; later
            // changes only replace its parameter and update it. The log therefore holds one entry
            // per space, naming the latest changed item.
            if (this.parameterChangedEntry == null)
            {
                this.parameterChangedEntry = MetadataAccess.ChangeLog.Add("ChangeLog_MonitoringSpaceParameterChanged", parentName);
            }
            else
            {
                this.parameterChangedEntry.MessageParams = new[] { parentName };
                MetadataAccess.ChangeLog.Update(this.parameterChangedEntry);
            }
        }

        /// <summary>
        /// Compares the tight limits of the masters with the ones of its slaves.</summary>
        /// <param name="axesRanges">Contains all single axis ranges of this space</param>
        internal IEnumerable<ISafetyAxis> SynchronizeMastersWithSlaves(IList<ISafetySingleAxisRange> axesRanges)
        {
            // This is an iterator, so nothing is synchronized until the caller enumerates the
            // result, and a partial enumeration stops partway. The set records slave axis numbers
            // already handled. A slave can come up twice: once through its own range and once
            // through its master's Slaves list. Without the set it could be synchronized or
            // reported twice.
            var handledSlaves = new HashSet<uint>();

            foreach (ISafetySingleAxisRange axisRange in axesRanges)
            {
                ISafetyAxis axis = axisRange.AxisRef;

                if (axis == null)
                {
                    continue;
                }

                if (axis.IsSlave)
                {
                    if (handledSlaves.Contains(axis.SafeGridAxisNumber))
                    {
                        continue;
                    }

                    handledSlaves.Add(axis.SafeGridAxisNumber);

                    ISingleAxisRange masterAxisRange = this.GetAxisRange(axesRanges, axis.MasterDrive);

                    // The slave's master has no range in this space, so the slave's monitoring is
                    // switched off. The slave is reported even though no bounds were copied.
                    if (masterAxisRange == null)
                    {
                        this.SetAxisAsMonitored(axis, false);
                        yield return axis;
                        continue;
                    }

                    // Only slaves whose bounds actually changed are reported. A slave whose bounds
                    // already match its master's is skipped.
                    if (!SynchronizeMasterSlaveMonitoringSpaceValues(masterAxisRange, axisRange))
                    {
                        continue;
                    }

                    yield return axis;
                }
                else if (axis.HasSlaves)
                {
                    foreach (ISafetyAxis slaveAxis in axis.Slaves)
                    {
                        if (handledSlaves.Contains(slaveAxis.SafeGridAxisNumber))
                        {
                            continue;
                        }

                        handledSlaves.Add(slaveAxis.SafeGridAxisNumber);

                        // The list is never added to or removed from while it is enumerated.
                        // Assigning a slave only rewrites the axis number of an existing range, so
                        // the outer foreach stays valid.
                        ISingleAxisRange slaveSpaceAxisRange = this.GetAxisRange(axesRanges, slaveAxis);

                        if (slaveSpaceAxisRange == null)
                        {
                            // Slave was not monitored before and therefore has to be added
                            this.SetAxisAsMonitored(slaveAxis, true);

                            // SetAxisAsMonitored can fail when too few free ranges are left; it
                            // then raises an error event instead of assigning. The lookup is
                            // repeated, and a null result means the slave stays unmonitored.
                            slaveSpaceAxisRange = this.GetAxisRange(axesRanges, slaveAxis);

                            if (slaveSpaceAxisRange == null)
                            {
                                continue;
                            }

                            // A newly added slave is always reported, whether or not copying the
                            // bounds changed anything, because its monitoring state changed.
                            SynchronizeMasterSlaveMonitoringSpaceValues(axisRange, slaveSpaceAxisRange);

                            yield return slaveAxis;
                        }
                        else
                        {
                            if (!SynchronizeMasterSlaveMonitoringSpaceValues(axisRange, slaveSpaceAxisRange))
                            {
                                continue;
                            }

                            yield return slaveAxis;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the bounds of the masterDrive to the slaveDrive parameter.
        /// </summary>
        /// <param name="masterDrive">The master drive.</param>
        /// <param name="slaveDrive">The slave drive.</param>
        private static bool SynchronizeMasterSlaveMonitoringSpaceValues(ISafetySingleAxisRange masterDrive, ISafetySingleAxisRange slaveDrive)
        {
            // Bounds are compared with a tolerance, so a slave whose values differ only by
            // rounding is not rewritten. This avoids needless change-log entries and a false
            // "synchronized" result. The method returns true only if at least one bound was
            // written.
            var synchronized = false;
            if (!DoubleUtil.AreClose(masterDrive.LowerBound.Value, slaveDrive.LowerBound.Value))
            {
                slaveDrive.LowerBound.Value = masterDrive.LowerBound.Value;
                synchronized = true;
            }

            if (!DoubleUtil.AreClose(masterDrive.UpperBound.Value, slaveDrive.UpperBound.Value))
            {
                slaveDrive.UpperBound.Value = masterDrive.UpperBound.Value;
                synchronized = true;
            }

            return synchronized;
        }

        private PlausibilityErrorInfo ErrorCheckFunction(string value)
        {
            // A null or empty name is rejected. Whitespace-only names pass.
            if (string.IsNullOrEmpty(value))
            {
                return new PlausibilityErrorInfo(MonitoringSpaceNameErrorKey, value);
            }
            
            // Example: a 25-character name fails, and the limit of 24 is passed along for the
            // message. A null return means the name is valid.
            if (value.Length > MaxMonitoringSpaceNameLength)
            {
                return new PlausibilityErrorInfo(
                    MaxMonitoringSpaceNameLengthErrorKey,
                    value,
                    MaxMonitoringSpaceNameLength.ToString(CultureInfo.InvariantCulture));
            }
            
            return null;
        }

        private bool IsActivationValueVisible(IEnumValue item)
        {
            // The activation-by-input option is offered only when safe operation is installed; all
            // other activation options are always offered.
            return item.Value != this.rangeMonitoringParam.ActivationByInputValue || this.ViewModel.SafeOperationInstalled;
        }

        /// <summary>
        /// Handles the change of the RangeType property. If RangeType is cartesian the IsCartesianSpace
        /// propery will be updated accordingly.
        /// </summary>
        private void OnRangeTypeChanged(object s, EventArgs e)
        {
            // IsCartesianSpace is derived from RangeType, so bindings would not update without
            // this notification.
            this.FirePropertyChanged(nameof(this.IsCartesianSpace));
        }

        /// <summary>
        /// Called when [workspace property changed].
        /// </summary>
        /// <param name="s">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void OnWorkspacePropertyChanged(object s, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == DummyNotifyPropertyName)
            {
                this.FirePropertyChanged(nameof(this.Length));
                this.FirePropertyChanged(nameof(this.Width));
                this.FirePropertyChanged(nameof(this.Height));
            }
        }
    }
}
