namespace BelneVel.SafetyConfig.ViewModel.AxisMonitoringModel
{
    using System;
    using System.Collections.Generic;
    using Interfaces;
    using Model;
    using BelneVel.Interfaces.Safety;
    using BelneVel.SafetyConfig.Common;
    using BelneVel.SafetyConfig.SafeGridParameters;
    using ValueData;

    /// <summary>
    /// Represents the parameter file for safety stop axes.
    /// </summary>
    internal class SafetyStopAxis : ParameterDataObject, ISafetyStopAxisInternal, ISafetyStopAxis
    {
        /// <summary>
        /// The safety axes.
        /// </summary>
        private readonly IList<ISafetyAxis> axes;

        /// <summary>
        /// The instance has been initialized.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// ISafetyStopParameter
        /// </summary>
        private readonly ISafetyStopParameter safetyStopParam =
            new SafetyStopParameter83();

        /// <summary>
        /// Initializes a new instance of the <see cref="SafetyStopAxis" /> class.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="parentStopGroupViewModel">The parent safety stop axis group.</param>
        /// <param name="axes">The safety axes.</param>
        /// <param name="axisNumber">The number of this safety stop axis.</param>
        /// <param name="groupNumber">This safety stop axis is assigned to this safety stop group.</param>
        public SafetyStopAxis(ISafetyConfigBaseVM viewModel, ISafetyStopAxisGroup parentStopGroupViewModel, IList<ISafetyAxis> axes, uint axisNumber, uint groupNumber)
            : base(viewModel)
        {
            this.Group = parentStopGroupViewModel ??
                         throw new ArgumentNullException(nameof(parentStopGroupViewModel));

            // The axes list is shared with the parent group and AxisMonitoring; it is not copied.
            this.axes = axes ?? throw new ArgumentNullException(nameof(axes));

            // The global axis number assigned to this stop group axis
            AxisNumber = new UIntValueData(this, this.safetyStopParam.GetAxisGroupAxisNumberId(groupNumber, axisNumber), false, this.OnAxisNumberValueChanged);
        }

        /// <summary>
        /// Occurs when [axis number (global axis number) value changed].
        /// </summary>
        public event EventHandler<EventArgs> AxisNumberValueChanged;

        /// <summary>
        /// Gets the axis number.
        /// </summary>
        /// <value>The axis number.</value>
        /// <remarks> axis number (global axis number) assigned to this stop group axis. </remarks>
        public IUIntValueData AxisNumber { get; }

        /// <summary>
        /// Gets the axis reference.
        /// </summary>
        /// <value>The axis reference.</value>
        public ISafetyAxis AxisRef
        {
            get
            {
                // Before the first load AxisNumber holds no stored value, so the slot reads as
                // empty.
                if (!this.initialized)
                {
                    return null;
                }

                // Axis numbers are 1-based; for example, 3 resolves to Axes[2]. The value 0, which
                // UnAssignAxis writes, gives -1 and returns null, as does any number above
                // Axes.Count.
                var axisIndex = (int)this.AxisNumber.Value - 1;
                if (axisIndex >= 0 && axisIndex < this.axes.Count)
                {
                    return this.axes[axisIndex];
                }

                return null;
            }
        }

        /// <summary>
        /// Resets the value if unused.
        /// </summary>
        public void ResetIfUnused()
        {
            // Only a slot that points to an axis with the not-available drive name returns to its
            // default; a slot without an axis keeps its value.
            if (this.AxisRef?.DriveName == SafetyConfigConstants.NotAvailableString)
            {
                this.AxisNumber.Value = this.AxisNumber.DefaultValue;
            }
        }

        /// <summary>
        /// The parent SafetyStopAxisGroup.
        /// </summary>
        /// <remarks>One SafetyStopAxisGroup contains a list of SafetyStopAxis.</remarks>
        public ISafetyStopAxisGroup Group { get; }

        /// <summary>
        /// Updates the parameter object.
        /// </summary>
        /// <param name="parameterAccess">The parameter access.</param>
        /// <param name="metadataAccess">The metadata access.</param>
        /// <param name="reloadValues">If set to <c>true</c> [reload values].</param>
        /// <param name="resetChanges">If set to <c>true</c> [reset changes].</param>
        public override void UpdateParameterObject(
            IParameterAccess parameterAccess, ISafetyConfigData metadataAccess,
            bool reloadValues, bool resetChanges)
        {
            base.UpdateParameterObject(parameterAccess, metadataAccess, reloadValues, resetChanges);
            // AxisRef starts resolving only from this point, after the values have been loaded.
            this.initialized = true;
        }

        /// <summary>
        /// Called when [axis number (global axis number) value changed].
        /// </summary>
        /// <param name="s">The sender.</param>
        /// <param name="e">EventArgs.</param>
        private void OnAxisNumberValueChanged(object s, EventArgs e)
        {
            // The change is forwarded first so the group and the change log see it. Master/slave
            // synchronisation is skipped while values are being loaded.
            var eh = this.AxisNumberValueChanged;
            eh?.Invoke(s, e);

            if (!this.IsUpdating)
            {
                this.ViewModel.SynchronizeMasterSlaves();
            }
        }
    }
}
