using System;

using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Model;
using BelneVel.SafetyConfig.ViewModel.ValueData;

namespace BelneVel.SafetyConfig.ViewModel.SpaceMonitoringModel
{
    /// <summary>
    /// Class for a safe single axis range.
    /// </summary>
    internal class SingleAxisRange82 : ParameterDataObject, ISafetySingleAxisRange, INamedObject
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this object is ready when the
        /// parameter IDs are built below.
        /// </summary>
        private readonly IAxisRangeParameter axisRangeParam = new AxisRangeParameter(null);


        /// <summary>
        /// Initializes a new instance of class SingleAxisRange82.
        /// </summary>
        /// <param name="viewModel">Meant to be the SafetyConfig ViewModel base class itself.</param>
        /// <param name="parent">The parent object of this instance.</param>
        /// <param name="axis">The corresponding safe axis object of this instance.</param>
        /// <param name="spaceNumber">This monitoring space number.</param>
        /// <param name="singleAxisRangeNumber">This single axis range number.</param>
        internal SingleAxisRange82(ISafetyConfigBaseVM viewModel, ISafetyMonitoringSpace parent, ISafetyAxis axis, uint spaceNumber, uint singleAxisRangeNumber)
            : base(viewModel)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }
            if (axis == null)
            {
                throw new ArgumentNullException("axis");
            }

            // AxisRef is get-only and is checked for null above, so it cannot change after
            // construction.
            this.ParentSpace = parent;
            this.AxisRef = axis;

            // create parameter objects according to class SpaceParameter
            this.MonitoringEnabled = new EnumValueData(this, this.axisRangeParam.GetAxisEnabledId(spaceNumber, singleAxisRangeNumber), false, this.OnSingleAxisRangeValueChanged);

            // Both the linear and the rotary bounds are created for every axis, and all four
            // report through the same handler. Editing the pair that LowerBound and UpperBound do
            // not expose still raises SingleAxisRangeValueChanged.
            this.LowerBoundLinear = new DoubleValueData(this, this.axisRangeParam.GetAxisLowerBoundLinearId(spaceNumber, singleAxisRangeNumber), false, this.OnSingleAxisRangeValueChanged);
            this.LowerBoundRotatory = new DoubleValueData(this, this.axisRangeParam.GetAxisLowerBoundRotatoryId(spaceNumber, singleAxisRangeNumber), false, this.OnSingleAxisRangeValueChanged);

            this.UpperBoundLinear = new DoubleValueData(this, this.axisRangeParam.GetAxisUpperBoundLinearId(spaceNumber, singleAxisRangeNumber), false, this.OnSingleAxisRangeValueChanged);
            this.UpperBoundRotatory = new DoubleValueData(this, this.axisRangeParam.GetAxisUpperBoundRotatoryId(spaceNumber, singleAxisRangeNumber), false, this.OnSingleAxisRangeValueChanged);
        }

        /// <summary>
        /// Occurs when a single axis range setting has changed.
        /// </summary>
        public event EventHandler<EventArgs> SingleAxisRangeValueChanged;

        /// <summary>
        /// Gets the name of this object.
        /// </summary>
        /// <value>The name corresponds to the name of parent monitoring space.</value>
        public string Name
        {
            get
            {
                return this.ParentSpace.Name;
            }
        }

        /// <summary>
        /// Gets the safe axis object of this instance.
        /// </summary>
        public ISafetyAxis AxisRef { get; }

        /// <summary>
        /// Gets the value data referencing to safe axis lower bound according to the settings fie.
        /// </summary>
        // ExcludeFromPlausibilityCheck is needed to ignore the lower bound parameter of a mobile robot and align linear axis with
        // rotary axis
        [ExcludeFromPlausibilityCheck]
        public IDoubleValueData LowerBound
        {
            get
            {
                // The rotary bound is returned unless the axis reports IsLinear. Callers must
                // handle null when there is no axis.
                if (this.AxisRef != null)
                {
                    if (!this.AxisRef.IsLinear)
                    {
                        return this.LowerBoundRotatory;
                    }
                    else
                    {
                        return this.LowerBoundLinear;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the value data according to MonitoringEnabled safety parameter ID.
        /// </summary>
        public IEnumValueData MonitoringEnabled { get; internal set; }

        /// <summary>
        /// Gets the parent monitoring space of this range.
        /// </summary>
        public ISafetyMonitoringSpace ParentSpace { get; }

        /// <summary>
        /// Gets the value data referencing to safe axis upper bound according to the settings fie.
        /// </summary>
        // ExcludeFromPlausibilityCheck is needed to ignore the upper bound parameter of a mobile robot and align linear axis with
        // rotary axis
        [ExcludeFromPlausibilityCheck]
        public IDoubleValueData UpperBound
        {
            get
            {
                // The same rule as for LowerBound: rotary unless IsLinear, and null without an
                // axis.
                if (this.AxisRef != null)
                {
                    if (!this.AxisRef.IsLinear)
                    {
                        return this.UpperBoundRotatory;
                    }
                    else
                    {
                        return this.UpperBoundLinear;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        public IDoubleValueData LowerBoundLinear { get; internal set; }

        public IDoubleValueData LowerBoundRotatory { get; internal set; }

        public IDoubleValueData UpperBoundLinear { get; internal set; }

        public IDoubleValueData UpperBoundRotatory { get; internal set; }

        public override void UpdateParameterObject(IParameterAccess parameterAccess, BelneVel.SafetyConfig.Common.ISafetyConfigData metadataAccess, bool reloadValues, bool resetChanges)
        {
            // No extra work is done; the call goes straight to the base.
            base.UpdateParameterObject(parameterAccess, metadataAccess, reloadValues, resetChanges);
        }

        /// <summary>
        /// Raises the axis range changed event.
        /// </summary>
        /// <param name="o">The sender object.</param>
        /// <param name="e">The event-arguments.</param>
        private void OnSingleAxisRangeValueChanged(object o, EventArgs e)
        {
            // The original sender is forwarded, which is the value data that changed, not this
            // range. ToolSphere83 passes itself instead.
            this.SingleAxisRangeValueChanged?.Invoke(o, e);
        }
    }
}
