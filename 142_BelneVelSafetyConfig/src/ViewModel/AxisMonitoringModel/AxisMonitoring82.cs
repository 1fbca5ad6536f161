/*
 * Holds the machine-wide axis monitoring settings and the per-axis view models built from the
 * machine data. The constructor creates the global value objects, then one Axis82 per axis type
 * entry, then a collection view filtered to axes whose IsUsed is true. It finally subscribes view
 * refreshes to the machine data flags. Value changes from the global objects and from every axis
 * are gathered into two change-log entries, one for monitoring values and one for reference
 * adjustment values. Each entry is added on the first logged change and updated afterwards, until
 * UpdateParameterObject clears both.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using BelneVel.Common.Attributes;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Model;
using VD = BelneVel.SafetyConfig.ViewModel.ValueData;
using SG = BelneVel.SafetyConfig.SafeGridParameters;

namespace BelneVel.SafetyConfig.ViewModel.AxisMonitoringModel
{
    /// <summary>
    /// Represents the view model for a group of robots and external axes that can be monitored.
    /// </summary>
    internal sealed class AxisMonitoring82 : ParameterDataObject, ISafetyAxisData
    {
        #region Constants and fields

        /// <summary>
        /// Change-log entry for monitoring values; null until the first logged change, and null
        /// again after each UpdateParameterObject.
        /// </summary>
        private ProtocolEntry axisMonitoringParameterEntry;

        private ProtocolEntry referenceAdjustmentParameterEntry;

        /// <summary>
        /// Supplies the ids of the three Cartesian reference coordinates.
        /// </summary>
        private readonly SG.IAdjustmentMonitoringParameter adjustmentMonitoringParam = new SG.AdjustmentMonitoringParameter();

        /// <summary>
        /// Used only for SupportedDrivesCount, the initial capacity of the axis list.
        /// </summary>
        private readonly SG.IGeneralParameter generalParam = new SG.GeneralParameter82();

        private readonly SG.IReducedVelocityParameter reducedVelocityParam = new SG.ReducedVelocityParameter();

        private readonly SG.ISafetyStopParameter safetyStopParam = new SG.SafetyStopParameter82();
        #endregion


        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisMonitoring82" /> class.
        /// </summary>
        /// <param name="viewModel">The parent view model.</param>
        /// <param name="machineData">The machine data.</param>
        /// <param name="parameterAccess">The parameter access.</param>
        /// <param name="metadataAccess">The metadata access.</param>
        /// <value>
        /// The <see cref="AxisMonitoring82" /> instance.
        /// </value>
        internal AxisMonitoring82(
            ISafetyConfigBaseVM viewModel,
            ISafetyMachineData machineData,
            IParameterAccess parameterAccess,
            ISafetyConfigData metadataAccess)
            : base(viewModel)
        {
            // All three are required; parameterAccess and metadataAccess are handed to
            // UpdateParameterObject at the end of construction.
            if (machineData == null)
            {
                throw new ArgumentNullException("machineData");
            }

            if (parameterAccess == null)
            {
                throw new ArgumentNullException("parameterAccess");
            }

            if (metadataAccess == null)
            {
                throw new ArgumentNullException("metadataAccess");
            }

            // The global enable and velocity values log as monitoring changes.
            this.ReducedVelocityEnabled = new VD.EnumValueData(
                this,
                this.reducedVelocityParam.EnabledId,
                false,
                this.OnAxisMonitoringParameterChanged);

            this.GlobalAxisVelocityLinear = new VD.DoubleValueData(
                this,
                this.reducedVelocityParam.AxisVelocityLinearId,
                false,
                this.OnAxisMonitoringParameterChanged);

            this.GlobalAxisVelocityRotational = new VD.DoubleValueData(
                this,
                this.reducedVelocityParam.AxisVelocityRotationalId,
                false,
                this.OnAxisMonitoringParameterChanged);

            this.SafetyStopEnabled = new VD.EnumValueData(
                this,
                this.safetyStopParam.EnabledId,
                false,
                this.OnAxisMonitoringParameterChanged);

            // The Cartesian reference coordinates log as reference adjustment changes, the same
            // category as the per-axis reference values.
            this.CartesianReferencePositionX = new VD.DoubleValueData(
                this,
                this.adjustmentMonitoringParam.ReferenceCartesianPositionXId,
                false,
                this.OnReferenceAdjustmentParameterChanged);

            this.CartesianReferencePositionY = new VD.DoubleValueData(
                this,
                this.adjustmentMonitoringParam.ReferenceCartesianPositionYId,
                false,
                this.OnReferenceAdjustmentParameterChanged);

            this.CartesianReferencePositionZ = new VD.DoubleValueData(
                this,
                this.adjustmentMonitoringParam.ReferenceCartesianPositionZId,
                false,
                this.OnReferenceAdjustmentParameterChanged);

            // General configuration. Order is important! 
            // Meaning: If ExAx_Num changes it must be the last invoked event handler for this event. 
            // Otherwise the axes view won't display the correct axes.

            this.InitializeAxes(machineData);

            // Must follow InitializeAxes, because the view wraps Axes, which is assigned there.
            this.InitializeViews();

            // Subscribed only after AxesView exists, since RefreshAxesView calls Refresh on it.
            machineData.ExAxNum.ValueChanged += this.RefreshAxesView;

            // A4Fix and A5Link change the result of Axis82.IsUsed for axes 4 and 5, so the filter
            // has to be applied again.
            machineData.A4Fix.ValueChanged += this.RefreshAxesView;

            machineData.A5Link.ValueChanged += this.RefreshAxesView;

            // Initialize parameters
            this.UpdateParameterObject(parameterAccess, metadataAccess, true, true);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read-only wrapper over the list filled in InitializeAxes; it contains only Axis82
        /// instances.
        /// </summary>
        public IList<ISafetyAxis> Axes { get; private set; }

        /// <summary>
        /// Shows only axes whose IsUsed is true; Refresh applies the filter again after the inputs
        /// change.
        /// </summary>
        public ListCollectionView AxesView { get; private set; }

        public IDoubleValueData CartesianReferencePositionX { get; }
        
        public IDoubleValueData CartesianReferencePositionY { get; }
        
        public IDoubleValueData CartesianReferencePositionZ { get; }

        public IDoubleValueData GlobalAxisVelocityLinear { get; }

        public IDoubleValueData GlobalAxisVelocityRotational { get; }

        /// <summary>
        /// Returns null; the machine data passed to the constructor goes to the axes and is not
        /// kept here.
        /// </summary>
        public ISafetyMachineData MachineData => null;

        public IEnumValueData ReducedVelocityEnabled { get; }

        public IEnumValueData SafetyStopEnabled { get; }

        public IList<ISafetyStopAxisGroup> StopGroups => null;

        #endregion

        #region Public methods

        /// <summary>
        /// Does nothing while ParameterAccess.LogChanges is false. Otherwise the first change adds
        /// an entry under the given resource key, and later changes update that same entry.
        /// </summary>
        public void OnAxisMonitoringParameterChanged(object s, EventArgs args)
        {
            if (!this.ParameterAccess.LogChanges)
            {
                return;
            }

            // One entry per category between reloads: repeated changes update it instead of adding
            // new entries.
            if (this.axisMonitoringParameterEntry == null)
            {
                this.axisMonitoringParameterEntry = this.MetadataAccess.ChangeLog.Add(
                    "ChangeLog_AxisMonitoringParameterChanged");
            }
            else
            {
                this.MetadataAccess.ChangeLog.Update(this.axisMonitoringParameterEntry);
            }
        }

        /// <summary>
        /// Same add-then-update logic as OnAxisMonitoringParameterChanged, kept in a separate entry
        /// for reference adjustment values.
        /// </summary>
        public void OnReferenceAdjustmentParameterChanged(object s, EventArgs args)
        {
            if (!this.ParameterAccess.LogChanges)
            {
                return;
            }

            if (this.referenceAdjustmentParameterEntry == null)
            {
                this.referenceAdjustmentParameterEntry = this.MetadataAccess.ChangeLog.Add(
                    "ChangeLog_ReferenceAdjustmentParameterChanged");
            }
            else
            {
                this.MetadataAccess.ChangeLog.Update(this.referenceAdjustmentParameterEntry);
            }
        }

        public override void UpdateParameterObject(
            IParameterAccess parameterAccess,
            ISafetyConfigData metadataAccess,
            bool reloadValues,
            bool resetChanges)
        {
            base.UpdateParameterObject(parameterAccess, metadataAccess, reloadValues, resetChanges);

            // Cleared after the base reload, so the next logged change adds a fresh entry instead
            // of updating one from the previous state.
            this.axisMonitoringParameterEntry = null;
            this.referenceAdjustmentParameterEntry = null;
        }
        #endregion

        #region Private methods

        #region Filters

        /// <summary>
        /// Filters the axes.
        /// </summary>
        /// <param name="axis">The axis.</param>
        private bool FilterAxes(object axis)
        {
            // The cast holds because InitializeAxes adds only Axis82 objects.
            return ((Axis82)axis).IsUsed;
        }
        #endregion

        #region Initialization

        /// <summary>
        /// Initializes the view models for all robot axes.
        /// </summary>
        /// <param name="machineData">The machine data.</param>
        private void InitializeAxes(ISafetyMachineData machineData)
        {
            // The capacity is only a hint; the loop adds one axis per AxisTypes entry, which may
            // be more or fewer.
            var axes = new List<ISafetyAxis>(this.generalParam.SupportedDrivesCount);
            // AsReadOnly wraps the list rather than copying it, so axes added below are visible
            // through Axes.
            this.Axes = axes.AsReadOnly();

            // Index 0 is A0, which is actually not existing and therefore not initialized
            for (var i = 1; i <= machineData.AxisTypes.Count; i++)
            {
                // Axis numbers start at 1, so each axis finds its type at index i - 1. This also
                // keeps Type non-null for the subscription below.
                var axis = new Axis82(this.ViewModel, this, machineData, i);
                // Every axis reports into the same two change-log handlers as the global values.
                axis.AxisMonitoringParameterValueChanged += this.OnAxisMonitoringParameterChanged;
                axis.AxisReferenceAdjustmentParameterValueChanged += this.OnReferenceAdjustmentParameterChanged;
                axes.Add(axis);

                // Coupling and drive id decide IsUsed, so their changes make the view apply the
                // filter again.
                axis.Coupling.ValueChanged += this.RefreshAxesView;

                axis.DriveId.ValueChanged += this.RefreshAxesView;

                axis.Type.ValueChanged += this.RefreshAxesView;
            }
        }

        /// <summary>
        /// Initializes the view models for all collection views.
        /// </summary>
        private void InitializeViews()
        {
            // Cast to the non-generic IList that the view constructor takes; the read-only wrapper
            // implements it.
            this.AxesView = new CustomListCollectionView((System.Collections.IList)this.Axes);
            this.AxesView.Filter = this.FilterAxes;
        }

        #endregion


        private void RefreshAxesView(object s, EventArgs e)
        {
            // Applies FilterAxes again to every axis, so axes appear or disappear as their IsUsed
            // result changes.
            this.AxesView.Refresh();
        }

        #endregion
    }
}
