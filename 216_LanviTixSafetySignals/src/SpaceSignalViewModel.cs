/*
 * Presents one safety space signal as a bindable on/off State with a Persist flag and keeps both
 * in step with the underlying ISafetySignal in both directions. The constructor looks up the
 * space's DTO to fix its name and icon. It then reads the signal's current value, Override flag
 * and error code, and subscribes to the signal and to simulation start and reset. User edits to
 * State or Persist are written back to the signal, and SignalChanged events come back through the
 * same setters. Lock conditions built from the space's activation mode, simulation activity and
 * Persist gate editing, and Dispose detaches the handlers and disposes the locks.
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

    using LanviTix.SafetyConfiguration.Contracts.Enums;
    using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
    using LanviTix.Utils.LockConditions;
    using LanviTix.SafetySignalsCore;

    using TelveVo.Create3D;

    using ISafetySignal = LanviTix.SafetySignalsCore.ISafetySignal;

    /// <summary>
    ///     View model for an safety signal.
    /// </summary>
    [PublicAPI]
    public sealed class SpaceSignalViewModel : PropertyChangedBase, IDisposable, INotifyDataErrorInfo
    {
        private const string AxisSpecificProtectedIconFileName = "axis_protected";

        private const string AxisSpecificWorkIconFileName = "axis_workspace";

        private const string CartesianProtectedIconFileName = "cartesian_protected";

        private const string CartesianWorkIconFileName = "cartesian_workspace";

        /// <summary>
        /// True only while the constructor copies the signal's current values into the properties,
        /// so the State and Persist setters skip writing those same values back to the signal.
        /// </summary>
        private readonly bool initializing;

        private readonly ISafetySignal safetySignal;

        private readonly ISimulation simulation;

        private readonly ILockCondition simulationInactiveLock;

        private SafetySignalError errorCode;

        private bool hasErrors;

        private bool persist;

        private bool state;

        /// <summary>
        ///     Creates a new instance of the <see cref="SpaceSignalViewModel" /> class.
        /// </summary>
        /// <param name="safetySignal">The safety signal.</param>
        /// <param name="controllerId">The id of the robot controller the signal is sent to.</param>
        public SpaceSignalViewModel([NotNull] ISafetySignal safetySignal, string controllerId)
        {
            {
                this.safetySignal = safetySignal;

                var spaceMonitoringAppService = IoC.Get<ISpaceMonitoringAppServiceOptionProxy>();

                // Signal numbers start at 1 and space numbers at 0, so signal number 1 maps to
                // space 0.
                this.SpaceNumber = safetySignal.SignalNumber - 1;

                var safetySpaceDto = spaceMonitoringAppService.GetSpaceDto((uint)this.SpaceNumber, controllerId);

                this.SpaceName = safetySpaceDto.SpaceName;
                this.IconName = GetSpaceIconName(safetySpaceDto);

                var value = safetySignal.CurrentState.SignalValue;
                // Set before the properties are assigned and cleared after, so the initial values
                // are taken from the signal rather than pushed to it.
                this.initializing = true;

                // Only a signal value of exactly 1 counts as on; 0 and any other value read as
                // off.
                this.State = value == 1;
                this.Persist = safetySignal.Override;
                // Must run after State is set, because UpdateErrorState reads State to decide
                // whether the error counts.
                this.UpdateErrorState(safetySignal.CurrentState.ErrorCode);

                this.initializing = false;

                // Subscribed only after initialization, so a change event cannot arrive while the
                // fields are still being filled.
                safetySignal.SignalChanged += this.SafetySignal_SignalChanged;

                this.simulation = IoC.Get<IApplication>().Simulation;

                // The predicate reads simulation.IsActive when evaluated, so the lock is
                // re-queried from the simulation start and reset handlers below.
                this.simulationInactiveLock = new LockCondition(
                    lc => !this.simulation.IsActive,
                    Properties.Resources.LockSimulationInactive);
                this.simulation.SimulationStarted += this.Simulation_SimulationStarted;
                this.simulation.SimulationReset += this.Simulation_SimulationReset;

                // Captures the DTO fetched above, so the activation mode is read once per view
                // model and does not follow later configuration changes.
                var spaceNotActiveLockCondition = new LockCondition(
                    lc => safetySpaceDto.Activation != SpaceActivation.ByInput,
                    Properties.Resources.LockSpaceNotActiveByInput);
                var persistActiveLockCondition = new LockCondition(
                    lc => this.Persist,
                    Properties.Resources.LockOverrideActive);

                // StateLock combines all three predicates: space not activated by input,
                // simulation not active, and Persist set. Only this lock depends on Persist, which
                // is why the Persist setter re-queries it.
                this.StateLock = new OrComposedLockCondition(
                    new List<ILockCondition>
                    {
                        spaceNotActiveLockCondition,
                        this.simulationInactiveLock,
                        persistActiveLockCondition
                    });
                // PersistLock shares the activation and simulation predicates with StateLock but
                // not Persist, so Persist itself can still be toggled off while it blocks State.
                this.PersistLock = new OrComposedLockCondition(
                    new List<ILockCondition>
                    {
                        spaceNotActiveLockCondition,
                        this.simulationInactiveLock
                    });
            }
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        // ReSharper disable once MissingBlankLines
        // ReSharper disable once MissingBlankLines
        public void Dispose()
        {
            // The signal and the simulation hold references to these handlers, so they keep this
            // instance alive and keep calling it until it is unsubscribed here.
            this.safetySignal.SignalChanged -= this.SafetySignal_SignalChanged;

            this.simulation.SimulationStarted -= this.Simulation_SimulationStarted;
            this.simulation.SimulationReset -= this.Simulation_SimulationReset;
            this.PersistLock.Dispose();
            this.StateLock.Dispose();
        }

        // ReSharper disable once MissingBlankLines
        public IEnumerable GetErrors(string propertyName)
        {
            // Errors are only ever reported against State. Any other property name, or no current
            // error, yields an empty sequence.
            if (propertyName == nameof(this.State) && this.HasErrors)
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
        ///     Gets the name of the space signal icon.
        /// </summary>
        public string IconName { get; }

        /// <summary>
        ///     Gets or sets a value indicating whether ActiveSpace state shall be kept if operation mode changes.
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
                // During construction the value comes from signal.Override, so it is not written
                // back.
                if (!this.initializing)
                {
                    this.safetySignal.Override = value;
                }

                this.NotifyOfPropertyChange(nameof(this.Persist));
                // Null-conditional because this setter runs in the constructor before StateLock is
                // assigned. Later it re-evaluates StateLock, whose predicate reads Persist.
                this.StateLock?.RaiseRequerySuggested();
            }
        }

        /// <summary>
        ///     Gets the conditions to lock the persist state signal property.
        /// </summary>
        public ILockCondition PersistLock { get; }

        /// <summary>
        ///     Gets the space name.
        /// </summary>
        public string SpaceName { get; }

        /// <summary>
        ///     Gets the number of the space, starting from 0.
        /// </summary>
        public int SpaceNumber { get; }

        /// <summary>
        ///     Gets or sets a value indicating whether the signal is true or false.
        /// </summary>
        public bool State
        {
            get => this.state;
            set
            {
                if (value == this.state)
                {
                    return;
                }

                this.state = value;
                if (!this.initializing)
                {
                    // Maps true to 1 and false to 0, the same encoding the constructor and change
                    // handler read back.
                    this.safetySignal.SetValue(value ? 1 : 0);
                }

                this.NotifyOfPropertyChange(nameof(this.State));
            }
        }

        /// <summary>
        ///     Gets the conditions to lock the safety signal state input-set property.
        /// </summary>
        public ILockCondition StateLock { get; }

        private static string GetSpaceIconName(ISafetySpaceDto spaceDto)
        {
            var axisSpecificIconName =
                spaceDto.IsProtectedSpace
                    ? AxisSpecificProtectedIconFileName
                    : AxisSpecificWorkIconFileName;
            var cartesianIconName =
                spaceDto.IsProtectedSpace
                    ? CartesianProtectedIconFileName
                    : CartesianWorkIconFileName;
            // Any range type other than CartesianSpace uses the axis-specific icon. For example, a
            // protected cartesian space gives "SafetyConfiguration/cartesian_protected" and a work
            // space of another range type gives "SafetyConfiguration/axis_workspace".
            var iconFileName =
                spaceDto.RangeType == SpaceRangeType.CartesianSpace
                    ? cartesianIconName
                    : axisSpecificIconName;

            return $"SafetyConfiguration/{iconFileName}";
        }

        private void SafetySignal_SignalChanged(object sender, SafetySignalChangedEventArgs args)
        {
            var value = this.safetySignal.CurrentState.SignalValue;
            // Goes through the State setter, which writes the value back to the signal with
            // SetValue because initializing is false by now. The equality check in the setter
            // returns early when nothing changed.
            this.State = value == 1;
            this.UpdateErrorState(this.safetySignal.CurrentState.ErrorCode);
        }

        private void Simulation_SimulationReset(object sender, System.EventArgs e)
        {
            // Reset and start both change simulation.IsActive, so the simulation lock is asked to
            // re-evaluate.
            this.simulationInactiveLock.RaiseRequerySuggested();
        }

        private void Simulation_SimulationStarted(object sender, System.EventArgs e)
        {
            this.simulationInactiveLock.RaiseRequerySuggested();
        }

        private void UpdateErrorState(SafetySignalError currentStateErrorCode)
        {
            // An error is only shown while the signal is on. With State false and an
            // InvalidSignalValue code, ErrorCode becomes Ok and HasErrors false; with State true,
            // the same code sets both.
            this.ErrorCode = this.State ? currentStateErrorCode : SafetySignalError.Ok;
            this.HasErrors = this.State && currentStateErrorCode != SafetySignalError.Ok;
            this.ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(nameof(this.State)));
        }
    }
}
