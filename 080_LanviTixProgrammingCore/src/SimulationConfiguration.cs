using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TelveVo.Create3D;
using BelneVel.KrlController.Core;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Online;
using LanviTix.ProgrammingCore.Statements;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Specifies the configuration of a simulation.
    /// Configuration in contrast to emulation relates to the simulation of e.g. bus communciation rather than the emulated.
    /// </summary>
    internal class SimulationConfiguration : ISimulationConfiguration
    {
        /// <summary>
        /// Reads the submit modules once here, so later edits must go through the SetStartSubmit
        /// and RemoveStartSubmit methods to keep the list and the executor properties matching.
        /// </summary>
        public SimulationConfiguration(IKrlRobotExecutor robotExecutor)
        {
            RobotExecutor = robotExecutor;
            startSubmits = ReadStartSubmits();

            // Two monitors are needed because executor and RRS controller properties change
            // independently, and each one is mapped to its own configuration property name.
            executorMonitor = new PropertyMonitor(RobotExecutor);
            rrsMonitor = new PropertyMonitor(RrsRobotController);

            executorMonitor.PropertyChanged += OnExecutorPropertyChanged;
            rrsMonitor.PropertyChanged += OnRrsPropertyChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets the component this configuration belongs to.
        /// </summary>
        public ISimComponent Component
        {
            get { return OriginalExecutor?.Node?.Component; }
        }

        /// <summary>
        /// Gets the robot executor.
        /// </summary>
        public IKrlRobotExecutor RobotExecutor { get; }

        /// <summary>
        /// Gets or sets the motion execution.
        /// </summary>
        /// <remarks>Corresponds to <see cref="IKrlRobotExecutor.OnlineExecution">RobotExecutor.OnlineExecution</see> and <see cref="IRrsRobotController.UseRcs">RrsRobotController.UseRcs</see>.</remarks>
        public MotionExecutionType MotionExecution
        {
            get
            {
                // Online execution takes precedence, so when it is on the stored UseRcs flag is
                // ignored and is left as it was.
                if (RobotExecutor.OnlineExecution)
                    return MotionExecutionType.Controller;

                return RrsRobotController.UseRcs ? MotionExecutionType.Rcs : MotionExecutionType.Integrated;
            }
            set
            {
                // Selecting Controller only turns OnlineExecution on and keeps the previous UseRcs
                // value, so switching back to Integrated or Rcs sets UseRcs again explicitly.
                RobotExecutor.OnlineExecution = value == MotionExecutionType.Controller;

                if (value != MotionExecutionType.Controller)
                    RrsRobotController.UseRcs = value == MotionExecutionType.Rcs;
            }
        }

        /// <summary>
        /// Gets or sets the address of the online connection.
        /// </summary>
        /// <remarks>Corresponds to <see cref="IKrlRobotExecutor.OnlineAddress">RobotExecutor.OnlineAddress</see>.</remarks>
        public string OnlineAddress
        {
            get { return RobotExecutor.OnlineAddress; }
            set { RobotExecutor.OnlineAddress = value; }
        }

        /// <summary>
        /// Gets or sets the online connection mode.
        /// </summary>
        /// <remarks>Corresponds to <see cref="IKrlRobotExecutor.OnlineConnectionMode">RobotExecutor.OnlineConnectionMode</see>.</remarks>
        public OnlineConnectionMode OnlineConnectionMode
        {
            get { return RobotExecutor.OnlineConnectionMode; }
            set { RobotExecutor.OnlineConnectionMode = value; }
        }

        /// <summary>
        /// Gets or sets the simulation mode.
        /// </summary>
        /// <remarks>Corresponds to <see cref="IKrlRobotExecutor.OnlineSimulationMode">RobotExecutor.OnlineSimulationMode</see>.</remarks>
        public SimulationMode OnlineSimulationMode
        {
            get { return RobotExecutor.OnlineSimulationMode; }
            set { RobotExecutor.OnlineSimulationMode = value; }
        }

        /// <summary>
        /// Gets or sets whether method calls are printed.
        /// </summary>
        /// <remarks>Corresponds to <see cref="IRrsRobotController.PrintMethodCalls">RrsRobotController.PrintMethodCalls</see>.</remarks>
        public bool PrintMethodCalls
        {
            get { return RrsRobotController.GetPropertyValue<bool>("PrintMethodCalls"); }
            set { RrsRobotController.SetPropertyValue("PrintMethodCalls", value); }
        }

        /// <summary>
        /// Gets or sets whether to use the RobotDataGeneration function.
        /// </summary>
        /// <remarks>Corresponds to <see cref="IRrsRobotController.UseRobotDataGeneration">RrsRobotController.UseRobotDataGeneration</see>.</remarks>
        public bool UseRobotDataGeneration
        {
            get { return RrsRobotController.UseRobotDataGeneration; }
            set { RrsRobotController.UseRobotDataGeneration = value; }
        }

        /// <summary>
        /// Gets or sets the folder where the robot data files are written when using <see cref="UseRobotDataGeneration">simulation of RobotDataGeneration function</see>.
        /// </summary>
        /// <remarks>Corresponds to <see cref="IRrsRobotController.RobotDataFolder">RrsRobotController.RobotDataFolder</see>.</remarks>
        public Uri RobotDataFolder
        {
            get { return RrsRobotController.GetPropertyValue<Uri>("RobotDataFolder"); }
            set { RrsRobotController.SetPropertyValue("RobotDataFolder", value); }
        }

        /// <summary>
        /// Gets or sets the RCS version, e.g. "LANDALIA 8.0", "LANDALIA 8.1", "LANDALIA 8.2","LANDALIA 8.3", "LANDALIA 8.4" or "LANDALIA 8.5";
        /// </summary>
        /// <remarks>Corresponds to <see cref="IRrsRobotController.Rcs">RrsRobotController.Rcs</see>.</remarks>
        public string RcsVersion
        {
            // Falls back to "LANDALIA 8.5" when the controller has no Rcs property value.
            get { return RrsRobotController.GetPropertyValue("Rcs", "LANDALIA 8.5"); }
            set { RrsRobotController.SetPropertyValue("Rcs", value); }
        }

        /// <summary>
        /// Gets or sets the program module name of the program to run for the simulation.
        /// </summary>
        /// <remarks>Corresponds to <see cref="IKrlRobotExecutor.ProgramModuleName">RobotExecutor.ProgramModuleName</see>.</remarks>
        public string ProgramModuleName
        {
            // The default "Main" applies when the property is absent; the null coalescing makes
            // sure callers never get null.
            get { return RobotExecutor.GetPropertyValue<string>(nameof(ProgramModuleName), "Main") ?? string.Empty; }
            set { RobotExecutor.SetPropertyValue(nameof(ProgramModuleName), value); }
        }

        /// <summary>
        /// Gets or sets the stepping mode of the executed programs.
        /// </summary>
        /// <remarks>Corresponds to <see cref="IKrlRobotExecutor.ProgramStepMode">RobotExecutor.ProgramStepMode</see>.</remarks>
        public StepMode ProgramStepMode
        {
            get { return RobotExecutor.GetEnumPropertyValue(nameof(ProgramStepMode), StepMode.Go); }
            set { RobotExecutor.SetEnumPropertyValue(nameof(ProgramStepMode), value); }
        }

        /// <summary>
        /// Gets the submit program modules.
        /// </summary>
        public IReadOnlyList<ISimulationSubmitConfiguration> StartSubmits { get { return startSubmits; } }

        /// <summary>
        /// Gets or sets if the motion execution log is used.
        /// </summary>
        /// <remarks>Corresponds to <see cref="IKrlRobotExecutor.MotionExecutionLog">RobotExecutor.MotionExecutionLog</see>.</remarks>
        public bool MotionExecutionLog
        {
            get { return RobotExecutor.GetPropertyValue<bool>(nameof(MotionExecutionLog)); }
            set { RobotExecutor.SetPropertyValue(nameof(MotionExecutionLog), value); }
        }

        /// <summary>
        /// Gets or sets wether to trace data should be recorded.
        /// </summary>
        /// <remarks>Corresponds to <see cref="IKrlRobotExecutor.TraceDataRecording">RobotExecutor.TraceDataRecording</see>.</remarks>
        public bool TraceDataRecording
        {
            get { return RobotExecutor.GetPropertyValue(nameof(TraceDataRecording), true); }
            set { RobotExecutor.SetPropertyValue(nameof(TraceDataRecording), value); }
        }

        /// <summary>
        /// Gets or sets the end of a program run.
        /// </summary>
        /// <remarks>Corresponds to <see cref="IKrlRobotExecutor.ProgramEndMode">RobotExecutor.ProgramEndMode</see>.</remarks>
        public ProgramEndMode ProgramEndMode
        {
            get { return RobotExecutor.GetEnumPropertyValue(nameof(ProgramEndMode), ProgramEndMode.StopSubmits); }
            set { RobotExecutor.SetEnumPropertyValue(nameof(ProgramEndMode), value); }
        }

        /// <summary>
        /// Gets a collection with all supported rcs versions of viscomponents and robots.
        /// </summary>
        public IEnumerable<string> GetSupportedRcsVersions()
        {
            // When there is no Rcs property, or no allowed values for it, the result is an empty
            // sequence instead of null.
            var propertyAllowedValues = OriginalExecutor.RrsRobotController.GetProperty("Rcs")?.AllowedValues;

            if (propertyAllowedValues == null)
            {
                return Array.Empty<string>();
            }

            // Each allowed value is cast straight to string, so a value of another type throws
            // while the sequence is enumerated.
            return propertyAllowedValues.Select(a => (string)a.Value);
        }

        /// <summary>
        /// Sets a submit.
        /// </summary>
        /// <param name="interpreterType">The interpreter to be used to submit the module.</param>
        /// <param name="moduleName">The module to be submitted.</param>
        public void SetStartSubmit(InterpreterType interpreterType, string moduleName)
        {
            // Walks backwards so that RemoveAt leaves the indices still to be visited unchanged;
            // this keeps at most one submit per interpreter type.
            for (var i = startSubmits.Count - 1; i >= 0; i--)
            {
                if (startSubmits[i].InterpreterType == interpreterType)
                {
                    startSubmits.RemoveAt(i);
                }
            }

            startSubmits.Add(new SimulationSubmitConfiguration(interpreterType, moduleName));

            WriteSubmits();
        }

        /// <summary>
        /// Sets a submit.
        /// </summary>
        /// <param name="moduleName">The module to be submitted.</param>
        public void SetStartSubmit(string moduleName)
        {
            // Any submit with the same module name, ignoring case, is replaced, and the module
            // gets the first interpreter type not already used.
            for (var i = startSubmits.Count - 1; i >= 0; i--)
            {
                if (startSubmits[i].SubmitModuleName.Equals(moduleName, StringComparison.InvariantCultureIgnoreCase))
                {
                    startSubmits.RemoveAt(i);
                }
            }

            startSubmits.Add(new SimulationSubmitConfiguration(GetFreeInterpreterType(), moduleName));

            WriteSubmits();
        }

        /// <summary>
        /// Removes a submit.
        /// </summary>
        public void RemoveStartSubmit(InterpreterType interpreterType)
        {
            // Removing a type that is not present still rewrites the properties and raises
            // StartSubmits.
            for (var i = startSubmits.Count - 1; i >= 0; i--)
            {
                if (startSubmits[i].InterpreterType == interpreterType)
                {
                    startSubmits.RemoveAt(i);
                }
            }
            WriteSubmits();
        }

        /// <summary>
        /// Removes a submit.
        /// </summary>
        /// <param name="moduleName">The module to be submitted.</param>
        public void RemoveStartSubmit(string moduleName)
        {
            for (var i = startSubmits.Count - 1; i >= 0; i--)
            {
                if (startSubmits[i].SubmitModuleName.Equals(moduleName, StringComparison.InvariantCultureIgnoreCase))
                {
                    startSubmits.RemoveAt(i);
                }
            }

            WriteSubmits();
        }

        private IRobotExecutor OriginalExecutor
        {
            get { return RobotExecutor.OriginalExecutor; }
        }

        private IRrsRobotController RrsRobotController
        {
            get { return OriginalExecutor.RrsRobotController; }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Unsubscribes before disposing the monitors so that no handler runs against a monitor
            // that is being torn down; any later call still marks the object disposed.
            if (!disposed && disposing)
            {
                // Free managed ressources
                executorMonitor.PropertyChanged -= OnExecutorPropertyChanged;
                rrsMonitor.PropertyChanged -= OnRrsPropertyChanged;

                executorMonitor.Dispose();
                rrsMonitor.Dispose();

                executorMonitor = null;
                rrsMonitor = null;
            }

            disposed = true;
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Picks the first enum value other than No that no current submit uses, in enum
        /// declaration order.
        /// </summary>
        private InterpreterType GetFreeInterpreterType()
        {
            var interpreterTypes = Enum.GetValues(typeof(InterpreterType)).Cast<InterpreterType>().Where(i => i != InterpreterType.No);
            foreach (var interpreterType in interpreterTypes)
            {
                if (startSubmits.All(s => s.InterpreterType != interpreterType))
                {
                    return interpreterType;
                }
            }

            // Here it should never come
            return InterpreterType.Background;
        }

        private void OnRrsPropertyChanged(object sender, PropertyEventArgs e)
        {
            // Only RRS properties listed in PropertyMapping are forwarded; all others are dropped.
            if (PropertyMapping.TryGetValue(e.Property.Name, out var value))
                OnPropertyChanged(value);
        }

        private void OnExecutorPropertyChanged(object sender, PropertyEventArgs e)
        {
            // The executor property names are matched in order; anything beginning with "Submit"
            // is reported as a StartSubmits change.
            if (e.Property.Name == nameof(IKrlRobotExecutor.OnlineExecution))
            {
                OnPropertyChanged(nameof(MotionExecution));
            }
            else if (e.Property.Name == nameof(IKrlRobotExecutor.OnlineAddress))
            {
                OnPropertyChanged(nameof(OnlineAddress));
            }
            else if (e.Property.Name == nameof(IKrlRobotExecutor.OnlineConnectionMode))
            {
                OnPropertyChanged(nameof(OnlineConnectionMode));
            }
            else if (e.Property.Name == nameof(IKrlRobotExecutor.ProgramModuleName))
            {
                OnPropertyChanged(nameof(ProgramModuleName));
            }
            else if (e.Property.Name == nameof(IKrlRobotExecutor.ProgramStepMode))
            {
                OnPropertyChanged(nameof(ProgramStepMode));
            }
            else if (e.Property.Name.StartsWith("Submit"))
            {
                OnPropertyChanged(nameof(StartSubmits));
            }
            else if (e.Property.Name == nameof(IKrlRobotExecutor.MotionExecutionLog))
            {
                OnPropertyChanged(nameof(MotionExecutionLog));
            }
            else if (e.Property.Name == nameof(IKrlRobotExecutor.TraceDataRecording))
            {
                OnPropertyChanged(nameof(TraceDataRecording));
            }
        }

        private List<SimulationSubmitConfiguration> ReadStartSubmits()
        {
            var result = new List<SimulationSubmitConfiguration>();

            foreach (var interpreterType in Enum.GetValues(typeof(InterpreterType)))
            {
                if (interpreterType.Equals(InterpreterType.No))
                    continue;

                // The property name is the interpreter type name followed by "ModuleName", the
                // same format WriteSubmits uses.
                var propertyName = string.Format("{0}ModuleName", interpreterType);

                var property = RobotExecutor;
                var moduleName = property.GetPropertyValue<string>(propertyName, "");

                // An empty or missing module name means that interpreter type has no submit.
                if (!string.IsNullOrEmpty(moduleName))
                {
                    var startSubmit = new SimulationSubmitConfiguration((InterpreterType)interpreterType, moduleName);
                    result.Add(startSubmit);
                }
            }

            return result;
        }

        private void WriteSubmits()
        {
            // Removes the property for every interpreter type, including No, first, so that types
            // no longer in the list do not keep stale module names.
            foreach (var interpreterType in Enum.GetValues(typeof(InterpreterType)))
            {
                var propertyName = string.Format("{0}ModuleName", interpreterType);
                var property = RobotExecutor;
                property.RemoveProperty(propertyName);
            }

            foreach (var startSubmit in startSubmits)
            {
                var propertyName = string.Format("{0}ModuleName", startSubmit.InterpreterType);
                var property = RobotExecutor;

                property.SetPropertyValue(propertyName, startSubmit.SubmitModuleName);
            }
            // Raised here directly because the executor's monitor event does not necessarily
            // report these property names.
            OnPropertyChanged(nameof(StartSubmits));
        }

        /// <summary>
        /// Keys are RRS controller property names and values are the names of the configuration
        /// properties raised in their place.
        /// </summary>
        private static readonly Dictionary<string, string> PropertyMapping = new Dictionary<string, string>
        {
            { nameof(IRrsRobotController.UseRcs), nameof(MotionExecution) },
            { nameof(IRrsRobotController.PrintMethodCalls), nameof(PrintMethodCalls) },
            { nameof(IRrsRobotController.RobotDataGeneration), nameof(UseRobotDataGeneration) },
            { "RobotDataFolder", nameof(RobotDataFolder) },
            { "Rcs", nameof(RcsVersion) }
        };

        private readonly List<SimulationSubmitConfiguration> startSubmits;
        private PropertyMonitor executorMonitor;
        private PropertyMonitor rrsMonitor;
        private bool disposed;
    }
}
