namespace BelneVel.SafetyConfig.ViewModel.AxisMonitoringModel
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Interfaces;
    using BelneVel.Interfaces.Safety;
    using BelneVel.SafetyConfig.Common;
    using BelneVel.SafetyConfig.SafeGridParameters;
    using Model;

    /// <summary>
    /// Represents a stop group.
    /// </summary>
    internal class SafetyStopAxisGroup : ParameterDataObject, ISafetyStopAxisGroup
    {
        /// <summary>
        /// ISafetyStopParameter
        /// </summary>
        private readonly ISafetyStopParameter safetyStopParam =
            new SafetyStopParameter83();

        /// <summary>
        /// Initializes a new instance of the <see cref="SafetyStopAxisGroup" /> class.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="parentAxisDataViewModel">The parent axis data.</param>
        /// <param name="axes">All safety axes.</param>
        /// <param name="groupNumber">The number of this safety stop group.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="parentAxisDataViewModel" /> or <paramref name="axes" /> is null
        /// .</exception>
        public SafetyStopAxisGroup(ISafetyConfigBaseVM viewModel, ISafetyAxisData parentAxisDataViewModel, IList<ISafetyAxis> axes, int groupNumber)
            : base(viewModel)
        {
            if (parentAxisDataViewModel == null)
            {
                throw new ArgumentNullException("parentAxisDataViewModel");
            }

            if (axes == null)
            {
                throw new ArgumentNullException("axes");
            }

            this.Parent = parentAxisDataViewModel;
            this.GroupNumber = groupNumber;

            List<ISafetyStopAxis> stopAxes = new List<ISafetyStopAxis>();

            // Slot numbers are 1-based to match the parameter ids, and every slot shares the full
            // axes list.
            for (uint i = 1; i <= this.safetyStopParam.StopAxisPerGroup; i++)
            {
                var stopAxis = new SafetyStopAxis(this.ViewModel, this, axes, i, (uint)this.GroupNumber);
                stopAxis.AxisNumberValueChanged += this.OnAxisNumberValueChanged;
                stopAxes.Add(stopAxis);
            }

            // The number of slots is fixed after construction.
            this.Axes = stopAxes.AsReadOnly();
        }

        /// <summary>
        /// Occurs when [axis number value changed].
        /// </summary>
        public event EventHandler<EventArgs> StopAxisNumberValueChanged;

        /// <summary>
        /// Gets the stop axes of this group.
        /// </summary>
        public IList<ISafetyStopAxis> Axes { get; }

        /// <summary>
        /// Gets the group number.
        /// </summary>
        /// <value>The group number.</value>
        public int GroupNumber { get; }

        /// <summary>
        /// Gets the parent axis data.
        /// </summary>
        /// <value>The parent axis data.</value>
        public ISafetyAxisData Parent { get; }

        /// <summary>
        /// Assigns the axis.
        /// </summary>
        /// <param name="axis">The axis.</param>
        public void AssignAxis(ISafetyAxis axis)
        {
            // Already assigned?
            if (this.GetStopAxis(axis.SafeGridAxisNumber) != null)
            {
                return;
            }

            // A master axis needs one slot for itself and one for each slave; for example, a
            // master with two slaves needs three free slots. If there are too few, an error is
            // raised and no slot is written.
            var axisCount = axis.HasSlaves ? 1 + axis.Slaves.Count : 1;
            var freeAxes = this.GetFreeAxes();
            if (axisCount > freeAxes.Count)
            {
                // Max. safety stop axis number in a group exceeded.
                var ex =
                    new SafetyConfigException(
                        SafetyConfigExceptionType.MaximumNumberOfAxesPerSafetyStopGroup,
                        this.Axes.Count.ToString(CultureInfo.CurrentCulture));
                this.ViewModel.RaiseSafetyConfigExceptionEvent(ex, false);
                return;
            }

            // The master's number goes into the first free slot and overwrites whatever that slot
            // held before, such as the number of an unused or simulated axis.
            freeAxes[0].AxisNumber.Value = axis.SafeGridAxisNumber;
        }

        /// <summary>
        /// Determines whether any slots are free for insertion of more axes.
        /// </summary>
        /// <returns>true if free slots are available, false otherwise.</returns>
        public bool HasFreeSlots()
        {
            return this.GetFreeAxis() != null;
        }

        /// <summary>
        /// Determines whether [is axis assigned] [the specified axis].
        /// </summary>
        /// <param name="axis">The axis.</param>
        /// <returns>
        ///   <c>true</c> if [is axis assigned] [the specified axis]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsAxisAssigned(ISafetyAxis axis)
        {
            return this.GetStopAxis(axis.SafeGridAxisNumber) != null;
        }

        /// <summary>
        /// Determines whether this safety stop group is used by any axis.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this safety stop group is used by any axis; otherwise, <c>false</c>.
        /// </returns>
        public bool IsUsed()
        {
            // Coupling axes, simulated axes and axes no longer in use do not count, so a group
            // that holds only those reports itself as unused.
            return this.Axes.Any(axis => axis.AxisRef != null && axis.AxisRef.IsUsed && !axis.AxisRef.IsCouplingAxis && !axis.AxisRef.IsSimulatedAxis);
        }

        /// <summary>
        /// Unassigns the axis.
        /// </summary>
        /// <param name="axis">The axis.</param>
        public void UnAssignAxis(ISafetyAxis axis)
        {
            var stopAxis = this.GetStopAxis(axis.SafeGridAxisNumber);
            if (stopAxis == null)
            {
                return;
            }

            // 0 marks a slot as empty; AxisRef resolves it to null.
            stopAxis.AxisNumber.Value = 0;
        }

        /// <summary>
        /// Gets the free axes.
        /// </summary>
        /// <returns>
        /// Returns all free axes.
        /// </returns>
        private IList<SafetyStopAxis> GetFreeAxes()
        {
            // Slots count as free under the exact negation of the condition in IsUsed. GetFreeAxis
            // must keep the same condition so that HasFreeSlots and AssignAxis agree.
            return this.Axes.Where(axis => axis.AxisRef == null || !axis.AxisRef.IsUsed || axis.AxisRef.IsCouplingAxis || axis.AxisRef.IsSimulatedAxis).Cast<SafetyStopAxis>().ToList();
        }

        /// <summary>
        /// Gets the free axis.
        /// </summary>
        /// <returns>
        /// Returns the first free axis.
        /// </returns>
        private SafetyStopAxis GetFreeAxis()
        {
            return this.Axes.Where(axis => axis.AxisRef == null || !axis.AxisRef.IsUsed || axis.AxisRef.IsCouplingAxis || axis.AxisRef.IsSimulatedAxis).Cast<SafetyStopAxis>().FirstOrDefault();
        }

        /// <summary>
        /// Gets the stop axis.
        /// </summary>
        /// <param name="axisNumber">The axis number.</param>
        /// <returns>
        /// The matching stop axis.
        /// </returns>
        private SafetyStopAxis GetStopAxis(uint axisNumber)
        {
            // If the same number appears in several slots, the first slot is returned.
            return (SafetyStopAxis)this.Axes.FirstOrDefault(a => a.AxisNumber.Value == axisNumber);
        }

        /// <summary>
        /// Called when [axis number value changed].
        /// </summary>
        /// <param name="s">The s.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnAxisNumberValueChanged(object s, EventArgs e)
        {
            var eh = this.StopAxisNumberValueChanged;
            // The sender passed on is the value object of the stop axis, not this group.
            eh?.Invoke(s, e);
        }
    }
}
