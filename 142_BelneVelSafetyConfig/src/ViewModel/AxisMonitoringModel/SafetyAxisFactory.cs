/*
 * Builds the axis view-model objects for axis monitoring. The factory captures the view model,
 * machine data and a default-value regulator once. Each Create call then passes those three
 * together with the caller's axis number and the shared axis and stop-group lists into a new Axis.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.AxisMonitoringModel
{
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "used via reflection.")]
    internal class SafetyAxisFactory : ISafetyAxisFactory
    {
        private readonly IDefaultValueRegulator defaultValueRegulator;

        private readonly ISafetyMachineData machineData;

        private readonly ISafetyConfigBaseVM viewModel;
        public SafetyAxisFactory(ISafetyConfigBaseVM viewModel, ISafetyMachineData machineData, IDefaultValueRegulator defaultValueRegulator)
        {
            this.viewModel = viewModel ?? throw new ArgumentNullException("viewModel");
            this.machineData = machineData ?? throw new ArgumentNullException("machineData");
            // Not null-checked: BuildAxisData in both data model builders passes null here when
            // the mediator reports no project in the object store.
            this.defaultValueRegulator = defaultValueRegulator;
        }

        public ISafetyAxisInternal Create(uint axisNumber, IList<ISafetyAxis> axes, IList<ISafetyStopAxisGroup> stopGroups)
        {
            return new Axis(this.viewModel, this.machineData, axes, stopGroups, axisNumber, this.defaultValueRegulator);
        }
    }
}
