namespace LanviTix.FieldBus.Sim.Implementation
{
    using System;
    using System.Collections.ObjectModel;

    using TelveVo.Create3D;

    /// <summary>
    /// The sim robot controller.
    /// </summary>
    internal class SimRobotController
    {
        /// <summary>
        /// The executor.
        /// </summary>
        private IRobotExecutor executor;

        /// <summary>
        /// The signal map for digital input signals connected external ports.
        /// </summary>
        private ReadOnlyCollection<Tuple<int, ISignalMap, int>> signalMapForDigitalInputSignalsConnectedExternalPorts;

        /// <summary>
        /// The signal map for digital input signals connected external signals.
        /// </summary>
        private ReadOnlyCollection<Tuple<int, ISignal>> signalMapForDigitalInputSignalsConnectedExternalSignals;

        /// <summary>
        /// The signal map for digital output signals connected external ports.
        /// </summary>
        private ReadOnlyCollection<Tuple<int, ISignalMap, int>> signalMapForDigitalOutputSignalsConnectedExternalPorts;

        /// <summary>
        /// The signal map for digital output signals connected external signals.
        /// </summary>
        private ReadOnlyCollection<Tuple<int, ISignal>> signalMapForDigitalOutputSignalsConnectedExternalSignals;

        /// <summary>
        /// Initializes a new instance of the <see cref="SimRobotController"/> class.
        /// </summary>
        /// <param name="controllerIdentification">
        /// The controller identification.
        /// </param>
        /// <param name="robotComponent">
        /// The robot component.
        /// </param>
        public SimRobotController(string controllerIdentification, ISimComponent robotComponent)
        {
            this.ControllerIdentification = controllerIdentification;
            this.RobotComponent = robotComponent;
        }

        /// <summary>
        /// Gets the controller identification.
        /// </summary>
        public string ControllerIdentification { get; }

        /// <summary>
        /// Gets the executor.
        /// </summary>
        public IRobotExecutor Executor
        {
            get
            {
                // The executor is read once and cached. A null result is not cached, so the lookup
                // repeats until a robot with an executor is found.
                if (this.executor == null)
                {
                    this.executor = this.RobotComponent.GetRobot()?.Executor;
                }

                return this.executor;
            }
        }

        /// <summary>
        /// Gets the robot component.
        /// </summary>
        public ISimComponent RobotComponent { get; }

        /// <summary>
        /// Gets the signal map for digital input signals connected external ports.
        /// </summary>
        public ReadOnlyCollection<Tuple<int, ISignalMap, int>> SignalMapForDigitalInputSignalsConnectedExternalPorts
        {
            get
            {
                // The link list is cached on first successful read; later changes to the
                // executor's links are not picked up by this instance.
                if (this.signalMapForDigitalInputSignalsConnectedExternalPorts == null)
                {
                    // Without an executor this stays null and is asked for again on the next read.
                    this.signalMapForDigitalInputSignalsConnectedExternalPorts = this.Executor?.DigitalInputSignals.ConnectedExternalPorts;
                }

                return this.signalMapForDigitalInputSignalsConnectedExternalPorts;
            }
        }

        /// <summary>
        /// Gets the signal map for digital input signals connected external signals.
        /// </summary>
        public ReadOnlyCollection<Tuple<int, ISignal>> SignalMapForDigitalInputSignalsConnectedExternalSignals
        {
            get
            {
                if (this.signalMapForDigitalInputSignalsConnectedExternalSignals == null)
                {
                    // Same caching rule: read once, then reused unchanged for the life of this
                    // controller.
                    this.signalMapForDigitalInputSignalsConnectedExternalSignals = this.Executor?.DigitalInputSignals.ConnectedExternalSignals;
                }

                return this.signalMapForDigitalInputSignalsConnectedExternalSignals;
            }
        }

        /// <summary>
        /// Gets the signal map for digital output signals connected external ports.
        /// </summary>
        public ReadOnlyCollection<Tuple<int, ISignalMap, int>> SignalMapForDigitalOutputSignalsConnectedExternalPorts
        {
            get
            {
                if (this.signalMapForDigitalOutputSignalsConnectedExternalPorts == null)
                {
                    // Output port links are cached once, like the input lists.
                    this.signalMapForDigitalOutputSignalsConnectedExternalPorts = this.Executor?.DigitalOutputSignals.ConnectedExternalPorts;
                }

                return this.signalMapForDigitalOutputSignalsConnectedExternalPorts;
            }
        }

        /// <summary>
        /// Gets the signal map for digital output signals connected external signals.
        /// </summary>
        public ReadOnlyCollection<Tuple<int, ISignal>> SignalMapForDigitalOutputSignalsConnectedExternalSignals
        {
            get
            {
                if (this.signalMapForDigitalOutputSignalsConnectedExternalSignals == null)
                {
                    // Output signal links are cached once and stay null while no executor exists.
                    this.signalMapForDigitalOutputSignalsConnectedExternalSignals = this.Executor?.DigitalOutputSignals.ConnectedExternalSignals;
                }

                return this.signalMapForDigitalOutputSignalsConnectedExternalSignals;
            }
        }
    }
}
