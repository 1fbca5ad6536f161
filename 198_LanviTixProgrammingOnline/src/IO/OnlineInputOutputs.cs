using System;
using System.Collections.Generic;
using System.Linq;
using LanviTix.ProgrammingCore.Online;
using BelneVel.KrlController.Core.Signals;

namespace LanviTix.Programming.Online.IO
{
    /// <summary>
    /// Provides access to KRC signals on a KRC-SIM virtual robot.
    /// </summary>
    public class OnlineInputOutputs : ISignals, IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Handles emulated input and output signals.
        /// </summary>
        private readonly IControllerConnector controllerConnector;

        /// <summary>
        /// Check whether the instance has already been disposed or not.
        /// </summary>
        private bool disposed;

        #endregion

        #region Constructors 

        /// <summary>
        /// Constructor.
        /// </summary>
        public OnlineInputOutputs(IControllerConnector connector)
        {
            this.controllerConnector = connector;
            // The subscription is removed only in Dispose(true), so the connector keeps this
            // instance alive and keeps raising into it until Dispose is called.
            this.controllerConnector.OutputChanged += this.OnOutputChanged;
        }

        #endregion

        #region Public Events 

        /// <summary>
        /// Change event for signals.
        /// </summary>
        public event EventHandler<SignalChangedEventArgs> Changed;

        #endregion

        #region Public Methods 

        /// <summary>
        /// Disposes the instance.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Suppressing finalization is valid because only managed event handlers are released.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns whether a value can be set to the given signal type.
        /// </summary>
        /// <param name="type">The signal type.</param>
        /// <returns>True if the value can be set else false.</returns>
        public bool CanSetValue(SignalType type)
        {
            // Only inputs report as settable, matching SetValue, which accepts only DigitalInput and
            // throws for every other type.
            return type == SignalType.DigitalInput;
        }

        /// <summary>
        /// Returns the number of signals for the given type.
        /// </summary>
        /// <param name="type">The signal type.</param>
        /// <returns>The number of signals.</returns>
        public int GetNumberOfSignals(SignalType type)
        {
            if (type == SignalType.DigitalInput)
            {
                // Counts are read live from the connector lists, so they change whenever the
                // connector replaces those lists.
                return this.controllerConnector.BinaryInput.Count;
            }

            if (type == SignalType.DigitalOutput)
            {
                return this.controllerConnector.BinaryOutput.Count;
            }

            // Unlike GetValue, an unknown type here raises ArgumentOutOfRangeException rather than
            // NotSupportedException.
            throw new ArgumentOutOfRangeException(nameof(type), type, "The given signal type is out of range.");
        }

        /// <summary>
        /// Returns the value of the given signal.
        /// </summary>
        /// <param name="type">The type of the signal.</param>
        /// <param name="index">Zero based index.</param>
        /// <returns>The value.</returns>
        public object GetValue(SignalType type, int index)
        {
            if (type == SignalType.DigitalInput)
            {
                return this.controllerConnector.GetInputValue(index);
            }

            if (type == SignalType.DigitalOutput)
            {
                return this.controllerConnector.GetOutputValue(index);
            }

            throw new NotSupportedException("The given signal type is not supported.");
        }

        /// <summary>
        /// Returns a copy of the signal.
        /// </summary>
        /// <returns>A copy of the signal.</returns>
        public Signal GetSignal(SignalType type, int index)
        {
            throw new NotSupportedException("Not needed now");
        }

        /// <summary>
        /// Returns a copy of the requested signals as a list with read access.
        /// </summary>
        /// <param name="type">The type requested.</param>
        /// <returns>Copies of the signals.</returns>
        public IReadOnlyCollection<Signal> GetValues(SignalType type)
        {
            var result = new List<Signal>();
            var source = type == SignalType.DigitalInput ? this.Inputs : this.Outputs;

            // When the connector has no requested list yet, an empty collection is returned instead
            // of null.
            if (source != null)
            {
                foreach (var signal in source)
                {
                    // Each entry is a new Signal, so callers changing the result do not touch the
                    // connector's list.
                    result.Add(new Signal(signal.Index, signal.Type, signal.Value));
                }
            }

            return result;
        }

        /// <summary>
        /// Sets a new value to an IO signal.
        /// </summary>
        /// <param name="type">The signal type.</param>
        /// <param name="index">Zero based index.</param>
        /// <param name="value">The new value.</param>
        public void SetValue(SignalType type, int index, object value)
        {
            if (type == SignalType.DigitalInput)
            {
                // Inputs are written through the connector as a new Signal; the value is passed on
                // as given without a type check here.
                this.controllerConnector.WriteSignal(new Signal(index, SignalType.DigitalInput, value));
            }
            else
            {
                throw new NotSupportedException("Type must be DigitalInput");
            }
        }
        #endregion 

        #region Public Properties 

        /// <summary>
        /// Gets a list of all input signals.
        /// </summary>
        public List<Signal> Inputs
        {
            // The connector's own list is returned, not a copy, so callers can modify the
            // connector state through it.
            get => this.controllerConnector.BinaryInput;
        }

        /// <summary>
        /// Gets a list of all output signals.
        /// </summary>
        public List<Signal> Outputs
        {
            get => this.controllerConnector.BinaryOutput;
        }

        #endregion 

        #region Synchronization 

        /// <summary>
        /// Synchronize all api channels and krc in order to have actual values.
        /// </summary>
        public void Sync()
        {
            //re-write all output signals to the Ui
            foreach (var signal in GetKrcControllerOutputSignals())
            {
                // Old and new value are the same on purpose: the event replays the current state
                // for listeners rather than reporting a transition.
                this.Changed?.Invoke(this, new SignalChangedEventArgs(SignalType.DigitalOutput, signal.Index, signal.Value, signal.Value));
            }
        }

        #endregion

        #region Protected Methods 

        /// <summary>
        /// Disposes the instance.
        /// </summary>
        /// <param name="disposing">True if disposing, false if called by a destructor.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.DisconnectFromEvents();
                }
            }

            // The flag is set on every call, so a later Dispose(true) after a finalizer call no
            // longer unsubscribes.
            this.disposed = true;
        }

        #endregion 

        #region Private Methods 

        /// <summary>
        /// Disconnects event handlers.
        /// </summary>
        private void DisconnectFromEvents()
        {
            this.controllerConnector.OutputChanged -= this.OnOutputChanged;
        }

        /// <summary>
        /// Provides the signals from KRC if requested for the KRC.
        /// Re-writes the outputs for the updated ones
        /// Inputs are not needed to re-write, as they get updated all the time.
        /// </summary>
        /// <returns>The signal list.</returns>
        private IEnumerable<Signal> GetKrcControllerOutputSignals()
        {
            // GetValues returns copies of the outputs; the type is forced to DigitalOutput again
            // below.
            var outputs = this.GetValues(SignalType.DigitalOutput);
            foreach (var signal in outputs)
            {
                yield return new Signal(signal.Index, SignalType.DigitalOutput, signal.Value);
            }
        }

        /// <summary>
        /// Checks changes in the list of signals 
        /// and send the change event to the UI.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The event args.</param>
        private void OnOutputChanged(object sender, OnlineSignalEventArgs args)
        {
            var oldValue = args.OldList.ToList();
            var newValue = args.SignalList;
            // A list of two or more is diffed against the previous list; a single entry is
            // reported directly without comparing.
            if (newValue.Count > 1)
            {
                // compare signs in the list and find differences - they are the ones that changed
                var changedSignals = SignalHelper.CompareSignals(oldValue, newValue);
                //reflect the changed values
                foreach (var signal in changedSignals)
                {
                    // The old value is inferred as the negation of the new one, so Value must be a
                    // bool here; any other type makes the cast throw.
                    this.Changed?.Invoke(this, new SignalChangedEventArgs(SignalType.DigitalOutput, signal.Index, signal.Value, !((bool)signal.Value)));
                }
            }
            else
            {
                //this is a certain new output
                var signal = newValue.FirstOrDefault();
                this.Changed?.Invoke(this, new SignalChangedEventArgs(SignalType.DigitalOutput, signal.Index, signal.Value, !((bool)signal.Value)));
            }

            //sometimes it is needed to refresh the whole I/O cabinet, f. e. after connection
            this.controllerConnector.RefreshIOs();
        }
        #endregion 
    }
}
