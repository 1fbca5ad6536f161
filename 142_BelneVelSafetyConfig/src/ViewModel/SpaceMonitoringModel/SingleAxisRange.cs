using System;
using System.Collections.Generic;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Model;
using BelneVel.SafetyConfig.ViewModel.ValueData;

namespace BelneVel.SafetyConfig.ViewModel.SpaceMonitoringModel
{
    /// <summary>
    ///     Represents a single axis range parameter set in the safe space parameters.
    /// </summary>
    [ExcludeFromAutomaticTest]
    internal class SingleAxisRange : ParameterDataObject, ISingleAxisRange
    {
        public event EventHandler<EventArgs> SingleAxisRangeValueChanged;

        public SingleAxisRange(ISafetyConfigBaseVM viewModel,
                               ISafetyMonitoringSpace parent,
                               IList<ISafetyAxis> axes,
                               uint spaceNumber,
                               uint singleAxisRangeNumber)
            : base(viewModel)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            if (axes == null)
            {
                throw new ArgumentNullException("axes");
            }

            ParentSpace = parent;
            this.axes = axes;
            SafeGridParameters.IAxisRangeParameter axisRangeParam = new SafeGridParameters.AxisRangeParameter();
            AxisNumber = new UIntValueData(this,
                                           axisRangeParam.GetAxisNumberId(spaceNumber, singleAxisRangeNumber),
                                           false,
                                           OnSingleAxisRangeValueChanged);
            LowerBoundLinear = new DoubleValueData(this,
                                                   axisRangeParam.GetAxisLowerBoundLinearId(spaceNumber, singleAxisRangeNumber),
                                                   false,
                                                   OnSingleAxisRangeValueChanged);
            LowerBoundRotatory = new DoubleValueData(this,
                                                     axisRangeParam.GetAxisLowerBoundRotatoryId(spaceNumber, singleAxisRangeNumber),
                                                     false,
                                                     OnSingleAxisRangeValueChanged);
            UpperBoundLinear = new DoubleValueData(this,
                                                   axisRangeParam.GetAxisUpperBoundLinearId(spaceNumber, singleAxisRangeNumber),
                                                   false,
                                                   OnSingleAxisRangeValueChanged);
            UpperBoundRotatory = new DoubleValueData(this,
                                                     axisRangeParam.GetAxisUpperBoundRotatoryId(spaceNumber, singleAxisRangeNumber),
                                                     false,
                                                     OnSingleAxisRangeValueChanged);
            // The object counts as uninitialized until the first UpdateParameterObject. Until then
            // AxisRef, LowerBound and UpperBound return null.
            MonitoringEnabled = null;
            initialized = false;
        }

        /// <summary>
        ///     Create an uninitialized single axis range object for design time use.
        /// </summary>
        internal SingleAxisRange(ISafetyConfigBaseVM viewModel, ISafetyMonitoringSpace parent, IList<ISafetyAxis> axes)
            : base(viewModel)
        {
            initialized = true;
            ParentSpace = parent;
            this.axes = axes;
        }

        public string Name
        {
            get { return ParentSpace.Name; }
        }

        /// <summary>
        ///     Gets a reference to the axis that is monitored by this instance.
        /// </summary>
        /// <remarks>
        ///     Returns null if the AxisNumber is out of range or this instance is not initialized.
        /// </remarks>
        [ExcludeFromDataReflection]
        public ISafetyAxis AxisRef
        {
            get
            {
                if (!initialized)
                {
                    return null;
                }

                // AxisNumber is 1-based. With 4 axes, AxisNumber 5 gives index 4 and AxisNumber 0
                // gives index -1; both return null instead of throwing.
                int index = (int)AxisNumber.Value - 1;
                if ((index >= 0) && (index < axes.Count))
                {
                    return axes[index];
                }

                return null;
            }
        }

        /// <summary>
        ///     Gets the lower bound of the monitored space.
        /// </summary>
        /// <remarks>
        ///     Returns the axis specific register, either lower bound linear or lower bound rotatory,
        ///     depending on whether the monitored axis is linear or rotatory, or null if no axis is referenced.
        /// </remarks>
        [ExcludeFromPlausibilityCheck]
        public IDoubleValueData LowerBound
        {
            get
            {
                if (AxisRef != null)
                {
                    // The register follows the axis type at the time of the call. Changing
                    // AxisNumber to an axis of the other type switches to the other register; the
                    // value is not copied.
                    return (AxisRef.IsLinear == false) ? LowerBoundRotatory : LowerBoundLinear;
                }

                return null;
            }
        }

        public IEnumValueData MonitoringEnabled { get; internal set; }

        [ExcludeFromDataReflection]
        public ISafetyMonitoringSpace ParentSpace { get; private set; }

        /// <summary>
        ///     Gets the upper bound of the monitored space.
        /// </summary>
        /// <remarks>
        ///     Returns the axis specific register, either upper bound linear or upper bound rotatory,
        ///     depending on whether the monitored axis is linear or rotatory, or null if no axis is referenced.
        /// </remarks>
        [ExcludeFromPlausibilityCheck]
        public IDoubleValueData UpperBound
        {
            get
            {
                if (AxisRef != null)
                {
                    return (AxisRef.IsLinear == false) ? UpperBoundRotatory : UpperBoundLinear;
                }

                return null;
            }
        }

        public IUIntValueData AxisNumber { get; internal set; }

        public IDoubleValueData LowerBoundLinear { get; internal set; }

        public IDoubleValueData LowerBoundRotatory { get; internal set; }

        public IDoubleValueData UpperBoundLinear { get; internal set; }

        public IDoubleValueData UpperBoundRotatory { get; internal set; }

        public void ResetIfUnused()
        {
            // an axis is never removed, it can only become unavailable. Therefore we need to
            // check the availability of the axis.
            if ((AxisRef != null) && (AxisRef.DriveName == SafetyConfigConstants.NotAvailableString))
            {
                // An unresolved axis (AxisRef null) leaves the values untouched.
                ResetValues();
            }
        }

        /// <summary>
        /// Sets the upper bound to the axis's current position. Returns false and logs instead of
        /// throwing. This includes the case where no axis is referenced, because UpperBound and
        /// AxisRef are then null.
        /// </summary>
        public bool TouchUpUpperBound()
        {
            try
            {
                UpperBound.Value = AxisRef.AxisPosition;
            }
            catch (Exception e)
            {
                SCHelpers.LogException("Upper bound touch-up failed.", e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same as TouchUpUpperBound, for the lower bound.
        /// </summary>
        public bool TouchUpLowerBound()
        {
            try
            {
                LowerBound.Value = AxisRef.AxisPosition;
            }
            catch (Exception e)
            {
                SCHelpers.LogException("Lower bound touch-up failed.", e);
                return false;
            }

            return true;
        }

        public void ResetValues()
        {
            // Both the linear and the rotary registers are reset, whatever type the current axis
            // is.
            AxisNumber.Value = AxisNumber.DefaultValue;
            LowerBoundLinear.Value = LowerBoundLinear.DefaultValue;
            LowerBoundRotatory.Value = LowerBoundRotatory.DefaultValue;
            UpperBoundLinear.Value = UpperBoundLinear.DefaultValue;
            UpperBoundRotatory.Value = UpperBoundRotatory.DefaultValue;
        }

        public override void UpdateParameterObject(IParameterAccess parameterAccess,
                                                   SafetyConfig.Common.ISafetyConfigData metadataAccess,
                                                   bool reloadValues,
                                                   bool resetChanges)
        {
            base.UpdateParameterObject(parameterAccess, metadataAccess, reloadValues, resetChanges);
            // From here on AxisRef resolves the axis from AxisNumber.
            initialized = true;
        }

        private void OnSingleAxisRangeValueChanged(object o, EventArgs e)
        {
            // Slave synchronization is skipped while parameters are being loaded. Subscribers are
            // notified in both cases.
            if (!IsUpdating)
            {
                ViewModel.SynchronizeMasterSlaves();
            }

            if (SingleAxisRangeValueChanged != null)
            {
                SingleAxisRangeValueChanged(o, e);
            }
        }

        private readonly IList<ISafetyAxis> axes;
        private bool initialized;
    }
}
