/*
 * Presents a tool-number safety signal as a bindable ToolNumber with its tool name, a Persist flag
 * and the list of numbers offered in the selection. The constructor fills that list from the
 * activated tools of the controller and adds the signal's current and default values if they are
 * missing. It then copies the signal's state into the properties and subscribes to the signal and
 * the simulation. Edits to ToolNumber or Persist are written to the signal, and SignalChanged
 * events refresh number, name and error state. Dispose detaches the handlers and disposes the
 * locks.
 */
namespace LanviTix.SafetySignals
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    using Caliburn.Micro;

    using JetBrains.Annotations;

    using LanviTix.SafetySignalsCore;

    using LanviTix.Utils.LockConditions;
    using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;
    using ISafetySignal = LanviTix.SafetySignalsCore.ISafetySignal;
    using TelveVo.Create3D;
    using TelveVo.UX.Shared;

    /// <summary>
    ///     View model for an safety signal.
    /// </summary>
    [PublicAPI]
    public sealed class ToolSignalViewModel : PropertyChangedBase, IDisposable, INotifyDataErrorInfo
    {
        private readonly IToolMonitoringAppServiceOptionProxy appService;

        private readonly string controllerId;

        /// <summary>
        /// Keeps the ToolNumber and Persist setters from writing values back to the signal while
        /// the constructor is copying them from it.
        /// </summary>
        private readonly bool initializing;

        private readonly ISafetySignal safetySignal;

        private readonly ISimulation simulation;

        private readonly ILockCondition simulationInactiveLock;

        private SafetySignalError errorCode;

        private bool hasErrors;

        private bool persist;

        private string toolName;

        private uint toolNumber;

        /// <summary>
        ///     The available tools that may be selected in the combobox.
        /// </summary>
        public List<uint> SelectableToolNumbers { get; } = new List<UInt32>();

        public ToolSignalViewModel([NotNull] ISafetySignal safetySignal, string controllerId)
        {
            this.safetySignal = safetySignal;
            this.controllerId = controllerId;
            this.appService = IoC.Get<IToolMonitoringAppServiceOptionProxy>();

            // Only tools whose Activation flag is set are offered.
            foreach (var tool in this.appService.GetToolDtos(controllerId).Where(tool => tool.Activation))
            {
                this.SelectableToolNumbers.Add(tool.ToolNumber);
            }
            initializing = true;
            // The current and default values are added even when they are not among the activated
            // tools, so the selection can always show them. For example, activated tools {1, 3},
            // current value 5 and default 0 give the numbers 1, 3, 5 and 0 before sorting.
            var value = (uint) safetySignal.CurrentState.SignalValue;
            if (!SelectableToolNumbers.Contains(value))
            {
                SelectableToolNumbers.Add(value);
            }

            var defaultValue = (uint) safetySignal.DefaultValue;
            if (!SelectableToolNumbers.Contains(defaultValue))
            {
                SelectableToolNumbers.Add(defaultValue);
            }

            // SortNaturally is applied once here. Numbers added later by the change handler are
            // appended at the end without sorting.
            SelectableToolNumbers.SortNaturally(false);

            this.ToolNumber = value;
            // Reads the name for the number just assigned, so ToolNumber must be set first.
            this.ToolName = this.appService.GetToolDto(this.ToolNumber, controllerId).Name;
            this.Persist = safetySignal.Override;
            // Unlike the space signal, any error code counts here whatever the tool number is.
            this.UpdateErrorState(safetySignal.CurrentState.ErrorCode);

            this.initializing = false;

            safetySignal.SignalChanged += this.SafetySignal_SignalChanged;

            this.simulation = IoC.Get<IApplication>().Simulation;

            this.simulationInactiveLock = new LockCondition(
                lc => !this.simulation.IsActive,
                Properties.Resources.LockSimulationInactive);
            this.simulation.SimulationStarted += this.Simulation_SimulationStarted;
            this.simulation.SimulationReset += this.Simulation_SimulationReset;

            var persistActiveLockCondition = new LockCondition(
                lc => this.Persist,
                Properties.Resources.LockOverrideActive);

            // ToolNumberLock combines the simulation-inactive predicate with Persist, so the
            // Persist setter re-queries it.
            this.ToolNumberLock = new OrComposedLockCondition(
                new List<ILockCondition>
                {
                    this.simulationInactiveLock,
                    persistActiveLockCondition
                });
            // PersistLock is the same instance as simulationInactiveLock, so Persist is locked
            // only by simulation activity.
            this.PersistLock = this.simulationInactiveLock;
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        // ReSharper disable once MissingBlankLines
        // ReSharper disable once MissingBlankLines
        public void Dispose()
        {
            this.simulation.SimulationStarted -= this.Simulation_SimulationStarted;
            this.simulation.SimulationReset -= this.Simulation_SimulationReset;
            this.safetySignal.SignalChanged -= this.SafetySignal_SignalChanged; ;
            this.ToolNumberLock.Dispose();
            this.PersistLock.Dispose();
        }

        // ReSharper disable once MissingBlankLines
        public IEnumerable GetErrors(string propertyName)
        {
            // Errors are only reported against ToolNumber, as a single-item list holding the
            // current ErrorCode.
            if (propertyName == nameof(this.ToolNumber) && this.HasErrors)
            {
                return new List<SafetySignalError>
                {
                    this.ErrorCode
                };
            }

            return Enumerable.Empty<SafetySignalError>();
        }

        /// <summary>
        ///     Returns if any errors exist on this view model..
        /// </summary>
        public bool HasErrors
        {
            get => this.hasErrors;
            private set
            {
                if (value == this.hasErrors)
                {
                    return;
                }

                this.hasErrors = value;
                this.NotifyOfPropertyChange(nameof(this.HasErrors));
            }
        }

        /// <summary>
        ///     Gets the cause of failed activation of the safety signal.
        /// </summary>
        public SafetySignalError ErrorCode
        {
            get => this.errorCode;
            set
            {
                if (value == this.errorCode)
                {
                    return;
                }

                this.errorCode = value;
                this.NotifyOfPropertyChange(nameof(this.ErrorCode));
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether ToolNumber state shall be kept if operation mode changes.
        ///     Default is false.
        /// </summary>
        public bool Persist
        {
            get => this.persist;
            set
            {
                if (value == this.persist)
                {
                    return;
                }

                this.persist = value;
                // While initializing, the value came from signal.Override and is not written back.
                if (!this.initializing)
                {
                    this.safetySignal.Override = value;
                }

                this.NotifyOfPropertyChange(nameof(this.Persist));
                // Null-conditional because the constructor sets Persist before ToolNumberLock
                // exists.
                this.ToolNumberLock?.RaiseRequerySuggested();
            }
        }

        /// <summary>
        ///     Gets the conditions to lock the persist state signal property.
        /// </summary>
        public ILockCondition PersistLock { get; }
        
        public string ToolName
        {
            get => this.toolName;
            set
            {
                if (value == this.toolName)
                {
                    return;
                }

                this.toolName = value;
                this.NotifyOfPropertyChange(nameof(this.ToolName));
            }
        }

        public uint ToolNumber
        {
            get => this.toolNumber;
            set
            {
                if (value == this.toolNumber)
                {
                    return;
                }

                this.toolNumber = value;
                if (!this.initializing)
                {
                    // Sends the tool number to the signal as an int, the inverse of the uint cast
                    // used when reading SignalValue.
                    this.safetySignal.SetValue((int)value);
                }

                this.NotifyOfPropertyChange(nameof(this.ToolNumber));
            }
        }

        /// <summary>
        ///     Gets the conditions for controlling the ability for changing the ToolNumber signal state.
        /// </summary>
        public ILockCondition ToolNumberLock { get; }

        private void SafetySignal_SignalChanged(object sender, SafetySignalChangedEventArgs args)
        {
            var value = (uint)this.safetySignal.CurrentState.SignalValue;

            // SelectableToolNumbers is a plain List with no change notification, so a
            // property-changed event for the whole list is raised to make bindings pick up the
            // added number.
            if (!SelectableToolNumbers.Contains(value))
            {
                SelectableToolNumbers.Add(value);
                NotifyOfPropertyChange(nameof(this.SelectableToolNumbers));
            }

            this.ToolNumber = value;
            // The name is looked up again because the tool number may have changed. controllerId
            // is kept as a field for this call.
            this.ToolName = this.appService.GetToolDto(this.ToolNumber, this.controllerId).Name;
            this.UpdateErrorState(this.safetySignal.CurrentState.ErrorCode);
        }

        private void Simulation_SimulationReset(object sender, System.EventArgs e)
        {
            this.simulationInactiveLock.RaiseRequerySuggested();
        }

        private void Simulation_SimulationStarted(object sender, System.EventArgs e)
        {
            this.simulationInactiveLock.RaiseRequerySuggested();
        }

        private void UpdateErrorState(SafetySignalError currentStateErrorCode)
        {
            // Every code other than Ok marks the view model as having errors, and ErrorsChanged is
            // raised for ToolNumber even when nothing changed.
            this.ErrorCode = currentStateErrorCode;
            this.HasErrors = currentStateErrorCode != SafetySignalError.Ok;
            this.ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(nameof(this.ToolNumber)));
        }
    }
}
