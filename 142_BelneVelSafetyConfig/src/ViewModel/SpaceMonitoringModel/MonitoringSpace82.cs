/*
 * Presents one numbered monitoring space of a safety configuration as bindable value data: a name,
 * a range type that selects axis-specific or cartesian monitoring, several flags, a six-part
 * origin, a min/max box in X, Y and Z, and one axis range per machine axis. Each value object gets
 * a parameter id derived from the 1-based space number, and its edits go to
 * OnMonitoringSpaceParameterChanged, which keeps one change-log entry for the space. Length,
 * Width, Height and IsCartesianSpace are computed on each read. PropertyChanged is raised for them
 * when the range type changes or the base class signals DummyNotifyPropertyName. AxesView shows
 * only the axis ranges whose axis is in use.
 */
using BelneVel.CoreUtil.Attributes;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Model;
using BelneVel.SafetyConfig.ViewModel.PlausibilityCheck;
using BelneVel.SafetyConfig.ViewModel.ValueData;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;

namespace BelneVel.SafetyConfig.ViewModel.SpaceMonitoringModel
{
    /// <summary>
    /// SpaceData82 creates one instance per range type id it finds in the device description. It
    /// refreshes each instance's AxesView when axis coupling or axis ids change.
    /// </summary>
    [ExcludeFromAutomaticTest]
    class MonitoringSpace82 : ParameterDataObject, INamedObject, ISafetyMonitoringSpace
    {
        /// <summary>
        /// spaceIndex is 0-based, but the parameter ids use SpaceNumber, so index 0 reads the ids
        /// of space 1. parameterChangedEntry may be null, and then the first logged change creates
        /// an entry. axes must hold at least as many entries as machineData.AxisTypes, because axis
        /// j is taken from axes[j - 1].
        /// </summary>
        internal MonitoringSpace82(ISafetyConfigBaseVM viewModel, IList<ISafetyAxis> axes, ProtocolEntry parameterChangedEntry, ISafetyMachineData machineData, int spaceIndex)
            : base(viewModel)  // NotifyObject
        {
            if (null == viewModel)
                throw new ArgumentNullException("viewModel");
            if (null == axes)
                throw new ArgumentNullException("axes");
            if (null == machineData)
                throw new ArgumentNullException("machineData");

            this.parameterChangedEntry = parameterChangedEntry;

            this.Index = spaceIndex;
            this.SpaceNumber = spaceIndex + 1;
            // The object listens to its own PropertyChanged so that DummyNotifyPropertyName can be
            // forwarded as changes of the computed dimensions.
            PropertyChanged += OnWorkspacePropertyChanged;

            // The resource key and the invariant-culture space number are handed over for the
            // default name, so index 2 passes the text "3" whatever the UI culture is. Edits are
            // checked by ErrorCheckFunction and are limited to 24 characters.
            NameValue = new StringValueData(this, rangeMonitoringParam.MonitoringSpaceNameId, ViewModel.Resources, "MonitoringSpaceDefaultName", SpaceNumber.ToString(CultureInfo.InvariantCulture) /* SpaceNumber is a 1-based space number! */, ErrorCheckFunction, SpaceNumber, OnMonitoringSpaceParameterChanged, maxLength: MaxMonitoringSpaceNameLength);
            RangeType = new EnumValueData(this, rangeMonitoringParam.GetRangeTypeId(Convert.ToUInt32(SpaceNumber)),  false,   OnMonitoringSpaceParameterChanged);
            // This second handler only raises IsCartesianSpace, because that property is computed
            // on read and would not notify by itself.
            RangeType.ValueChanged += OnRangeTypeChanged;
            StopAtBoundaries = new EnumValueData(this, rangeMonitoringParam.GetRobotStopsId(Convert.ToUInt32(SpaceNumber)),  false,  OnMonitoringSpaceParameterChanged);
            IsProtectedSpace = new EnumValueData(this, rangeMonitoringParam.GetIsProtectedSpaceId(Convert.ToUInt32(SpaceNumber)),  false,  OnMonitoringSpaceParameterChanged);
            StopOnMissingMasteringTest = new EnumValueData(this, rangeMonitoringParam.GetMonitoringStopId(Convert.ToUInt32(SpaceNumber)),  false,  OnMonitoringSpaceParameterChanged);
            MaximumVelocityValidIf = new EnumValueData(this, rangeMonitoringParam.GetCheckCartesianSpeedInProtectedAreaId(Convert.ToUInt32(SpaceNumber)),  false,  OnMonitoringSpaceParameterChanged);
            WorkspaceReference = new EnumValueData(this, rangeMonitoringParam.GetIsMovingSpaceId(Convert.ToUInt32(SpaceNumber)),  false,  OnMonitoringSpaceParameterChanged);
            MaximumVelocity = new DoubleValueData(this, rangeMonitoringParam.GetCartVelId(Convert.ToUInt32(SpaceNumber)),    false,    OnMonitoringSpaceParameterChanged);
            Activation = new EnumValueData(this, rangeMonitoringParam.GetActivationId(Convert.ToUInt32(SpaceNumber)),    false,    OnMonitoringSpaceParameterChanged);
            OriginX = new DoubleValueData(this, rangeMonitoringParam.GetOriginXId(Convert.ToUInt32(SpaceNumber)),    false,    OnMonitoringSpaceParameterChanged);
            OriginY = new DoubleValueData(this, rangeMonitoringParam.GetOriginYId(Convert.ToUInt32(SpaceNumber)),    false,    OnMonitoringSpaceParameterChanged);
            OriginZ = new DoubleValueData(this, rangeMonitoringParam.GetOriginZId(Convert.ToUInt32(SpaceNumber)),    false,    OnMonitoringSpaceParameterChanged);
            OriginA = new DoubleValueData(this, rangeMonitoringParam.GetOriginAId(Convert.ToUInt32(SpaceNumber)),    false,    OnMonitoringSpaceParameterChanged);
            OriginB = new DoubleValueData(this, rangeMonitoringParam.GetOriginBId(Convert.ToUInt32(SpaceNumber)),    false,    OnMonitoringSpaceParameterChanged);
            OriginC = new DoubleValueData(this, rangeMonitoringParam.GetOriginCId(Convert.ToUInt32(SpaceNumber)),    false,    OnMonitoringSpaceParameterChanged);
            // XMin through ZMax form the box whose extents Length, Width and Height report.
            XMin = new DoubleValueData(this, rangeMonitoringParam.GetRangeXMinId(Convert.ToUInt32(SpaceNumber)),    true,    OnMonitoringSpaceParameterChanged);
            YMin = new DoubleValueData(this, rangeMonitoringParam.GetRangeYMinId(Convert.ToUInt32(SpaceNumber)),    true,    OnMonitoringSpaceParameterChanged);
            ZMin = new DoubleValueData(this, rangeMonitoringParam.GetRangeZMinId(Convert.ToUInt32(SpaceNumber)),    true,    OnMonitoringSpaceParameterChanged);
            XMax = new DoubleValueData(this, rangeMonitoringParam.GetRangeXMaxId(Convert.ToUInt32(SpaceNumber)),    true,    OnMonitoringSpaceParameterChanged);
            YMax = new DoubleValueData(this, rangeMonitoringParam.GetRangeYMaxId(Convert.ToUInt32(SpaceNumber)),    true,    OnMonitoringSpaceParameterChanged);
            ZMax = new DoubleValueData(this, rangeMonitoringParam.GetRangeZMaxId(Convert.ToUInt32(SpaceNumber)),    true,    OnMonitoringSpaceParameterChanged);
            // SupportedDrivesCount only sets the initial capacity. The number of axis ranges
            // follows machineData.AxisTypes.Count.
            var tmpList = new List<ISafetySingleAxisRange>(generalParam.SupportedDrivesCount);
            // j is 1-based, so it serves as the axis number passed to SingleAxisRange82, while j -
            // 1 indexes axes.
            for (uint j = 1; j <= machineData.AxisTypes.Count; j++)
            {
                SingleAxisRange82 axisRangeCOHR82 = new SingleAxisRange82(ViewModel, this, axes[(int)j - 1], (uint)SpaceNumber, j);
                // Axis range edits share the space's change-log handler, so they update the same
                // log entry as the cartesian values.
                axisRangeCOHR82.SingleAxisRangeValueChanged += OnMonitoringSpaceParameterChanged;
                tmpList.Add(axisRangeCOHR82);
            }
            Axes = tmpList.AsReadOnly();
            
            // Must run after Axes is assigned, because the view wraps that list.
            RefreshAxesView();
        }

        /// <summary>
        /// Returns an empty string while NameValue is not yet set.
        /// </summary>
        public string Name
        {
            get
            {
                return (NameValue == null) ? string.Empty : NameValue.Value;
            }
        }

        public IEnumValueData Activation { get; internal set; }

        public IList<ISafetySingleAxisRange> Axes { get; internal set; }

        /// <summary>
        /// RangeType value 0 selects the axis-specific space and 1 the cartesian space;
        /// IsCartesianSpace compares against 1.
        /// </summary>
        public uint AxisSpaceType { get { return 0; } }

        public ListCollectionView AxesView { get; private set; }

        public uint CartesianSpaceType { get { return 1; } }

        /// <summary>
        /// Computed on each read from the Z limits. For example, ZMin 100 and ZMax 850 give 750,
        /// and a reversed pair gives a negative value.
        /// </summary>
        public double Height
        {
            get
            {
                return ZMax.Value - ZMin.Value;
            }
        }

        public int Index { get; }

        public bool IsCartesianSpace
        {
            get
            {
                // A null RangeType counts as not cartesian, and so does any value other than 1.
                return (RangeType != null) && (RangeType.Value == CartesianSpaceType);
            }
        }

        public IEnumValueData IsProtectedSpace { get; internal set; }

        /// <summary>
        /// Computed on each read, e.g. XMin -200 and XMax 300 give 500.
        /// </summary>
        public double Length
        {
            get
            {
                return XMax.Value - XMin.Value;
            }
        }

        public IDoubleValueData MaximumVelocity { get; internal set; }

        public IEnumValueData MaximumVelocityValidIf { get; internal set; }

        public ITypedValueData<string> NameValue { get; internal set; }

        public IDoubleValueData OriginA { get; internal set; }

        public IDoubleValueData OriginB { get; internal set; }

        public IDoubleValueData OriginC { get; internal set; }

        public IDoubleValueData OriginX { get; internal set; }

        public IDoubleValueData OriginY { get; internal set; }

        public IDoubleValueData OriginZ { get; internal set; }

        public IEnumValueData RangeType { get; internal set; }

        public int SpaceNumber { get; }

        public string SpaceType
        {
            get
            {
                // Only 0 selects the working-space text. Any other value, not just 1, gives the
                // protected-space text, both taken from the localized string table.
                if (IsProtectedSpace.Value == 0)
                    return ViewModel.Resources.Strings["WorkingSpace"];
                return ViewModel.Resources.Strings["ProtectedSpace"];
            }
        }

        public IEnumValueData StopAtBoundaries { get; internal set; }

        public IEnumValueData StopOnMissingMasteringTest { get; internal set; }

        public double Width
        {
            get
            {
                return YMax.Value - YMin.Value;
            }
        }

        public IEnumValueData WorkspaceReference { get; internal set; }

        public IDoubleValueData XMax { get; internal set; }

        public IDoubleValueData XMin { get; internal set; }

        public IDoubleValueData YMax { get; internal set; }

        public IDoubleValueData YMin { get; internal set; }

        public IDoubleValueData ZMax { get; internal set; }

        public IDoubleValueData ZMin { get; internal set; }

        public void SetAxisAsMonitored(ISafetyAxis axis, bool value)
        {
            throw new NotImplementedException();
        }

        /// <summary>Resets all cartesian value data of the monitoring space.</summary>
        /// <remarks>Use this method to reset all variables in the cartesian space of the monitoring space in one step.</remarks>
        public void ResetCartesianSpace()
        {
            // These are the same twelve double values plus WorkspaceReference that
            // CartesianSpaceIsDefault checks. MaximumVelocity, Activation, the flags and the axis
            // ranges are left unchanged.
            OriginX.ToDefault();
            OriginY.ToDefault();
            OriginZ.ToDefault();
            OriginA.ToDefault();
            OriginB.ToDefault();
            OriginC.ToDefault();
            XMax.ToDefault();
            XMin.ToDefault();
            YMax.ToDefault();
            YMin.ToDefault();
            ZMax.ToDefault();
            ZMin.ToDefault();
            WorkspaceReference.ToDefault();
        }

        /// <summary>Resets all axis specific value data of the monitoring space.</summary>
        /// <remarks>Use this method to reset all variables in the axis specific space of the monitoring space in one step.</remarks>
        public void ResetAxisSpecificSpace()
        {
            // Each axis range is reset as a whole through the helper, not value by value as in
            // ResetCartesianSpace.
            foreach (ISafetySingleAxisRange sar in Axes)
            {
                IValueDataHelper.SetDefaultValues(sar);
            }
        }

        /// <summary>Checks if all cartesian value data of the monitoring space is in default.</summary>
        /// <remarks>Use this method to check if all variables in the cartesian space of the monitoring space are in default in one step.</remarks>
        public bool CartesianSpaceIsDefault()
        {
            // Only the twelve origin and limit values go through IsValueDataDefault.
            // WorkspaceReference is an enum value, so it is compared separately by its enum values
            // at the end.
            List<IDoubleValueData> cartDatas = new List<IDoubleValueData> { OriginX, OriginY, OriginZ, OriginA, OriginB, OriginC, 
                                                                XMax, XMin, YMax, YMin, ZMax, ZMin};
            foreach(IDoubleValueData valueData in cartDatas)
            {
                // Returns on the first value that is not default, so the later values are not
                // read.
                if(!IsValueDataDefault(valueData))
                    return false;
            }
            return (WorkspaceReference.CurrentEnumValue == WorkspaceReference.DefaultEnumValue);
        }

        /// <summary>Checks if all axis specific value data of the monitoring space is in default.</summary>
        /// <remarks>Use this method to check if all variables in the axis specific space of the monitoring space are in default in one step.</remarks>
        public bool AxisSpecificSpaceIsDefault()
        {
            throw new NotImplementedException("There is no 82 support for this method.");
        }

        private bool IsValueDataDefault(IValueData valueData)
        {
            return (valueData.CurrentValue == valueData.DefaultValueString);
        }

        /// <summary>Not supported.</summary>
        public void UpdateAxesView()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Does nothing while ParameterAccess.LogChanges is off. The sender is cast to
        /// IInternalValueData, so every source wired here must pass one, and its ParentName becomes
        /// the message parameter. The first change adds an entry and keeps it. Later changes
        /// replace its parameter and update that same entry, so a space yields one log entry
        /// however many values are edited.
        /// </summary>
        internal void OnMonitoringSpaceParameterChanged(object o, EventArgs args)
        {
            if (!ParameterAccess.LogChanges)
                return;

            var valueData = (IInternalValueData)o;

            if (null == parameterChangedEntry)
            {
                parameterChangedEntry = MetadataAccess.ChangeLog.Add("ChangeLog_MonitoringSpaceParameterChanged", new string[] { valueData.ParentName });
            }
            else
            {
                parameterChangedEntry.MessageParams = new string[] { valueData.ParentName };
                MetadataAccess.ChangeLog.Update(parameterChangedEntry);
            }
        }

        /// <summary>
        /// Returns null for a valid name. A null or empty name gives the empty-name error. A
        /// 25-character name exceeds the limit of 24 and gives the length error with "24" as its
        /// parameter. Exactly 24 characters passes.
        /// </summary>
        private PlausibilityErrorInfo ErrorCheckFunction(string value)
        {

            if (string.IsNullOrEmpty(value))
                return new PlausibilityErrorInfo(MonitoringSpaceNameErrorKey, value);
            if (value.Length > MaxMonitoringSpaceNameLength)
                return new PlausibilityErrorInfo(MaxMonitoringSpaceNameLengthErrorKey, value, MaxMonitoringSpaceNameLength.ToString(CultureInfo.InvariantCulture));

            return null;
        }

        /// <summary>
        /// An axis range stays in AxesView only when it has an axis reference and that axis is
        /// marked used. The filter runs again on every refresh of the view.
        /// </summary>
        private bool FilterSingleAxisRange(object singleAxisRange)
        {
            var sar = singleAxisRange as ISafetySingleAxisRange;
            var axis = sar.AxisRef;
            return (null != axis) && axis.IsUsed;
        }

        private void OnRangeTypeChanged(object sender, EventArgs e)
        {
            FirePropertyChanged("IsCartesianSpace");
        }

        /// <summary>
        /// DummyNotifyPropertyName is taken as a sign that the limits may have changed, so the
        /// three computed extents are announced. Other property names are ignored.
        /// </summary>
        private void OnWorkspacePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == DummyNotifyPropertyName)
            {
                FirePropertyChanged("Length");
                FirePropertyChanged("Width");
                FirePropertyChanged("Height");
            }
        }

        private void RefreshAxesView()
        {
            // Axes is passed as a non-generic IList, which the collection view needs. The filter
            // is applied to the new view right after it is created.
            AxesView = new CustomListCollectionView((IList)Axes);
            AxesView.Filter = FilterSingleAxisRange;
        }

        /// <summary>
        /// Used by both the name value data and ErrorCheckFunction.
        /// </summary>
        private const int MaxMonitoringSpaceNameLength = 24;
        private const string MaxMonitoringSpaceNameLengthErrorKey = "Plausi_MaxMonitoringSpaceNameLength";
        private const string MonitoringSpaceNameErrorKey = "Plausi_EmptyMonitoringSpaceName";

        /// <summary>
        /// Not readonly, because OnMonitoringSpaceParameterChanged stores the entry it creates on
        /// the first logged change.
        /// </summary>
        private ProtocolEntry parameterChangedEntry;

        /// <summary>
        /// Field initializers run before any constructor code, so these helpers are ready when the
        /// constructor derives parameter ids from them.
        /// </summary>
        private readonly IGeneralParameter generalParam = new GeneralParameter82();
        private readonly IRangeMonitoringParameter rangeMonitoringParam = new RangeMonitoringParameter(null);
    }
}
