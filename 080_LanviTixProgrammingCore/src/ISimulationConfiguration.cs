using System;
using System.Collections.Generic;
using System.ComponentModel;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Online;
using BelneVel.KrlController.Core;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore
{
	/// <summary>
	/// Defines an view model class for a robot in LANDALIA.ProgrammintTeachEnvironment
	/// </summary>
	public interface ISimulationConfiguration : INotifyPropertyChanged
    {
		/// <summary>
		/// Gets the component <see cref="IRobotController"/> instance which this configuration describes.
		/// </summary>
		ISimComponent Component { get; }

		/// <summary>
		/// Controls how motions are executed when the program is running
		/// </summary>
		MotionExecutionType MotionExecution { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether or not <see cref="MotionExecution"/> is
		/// <see cref="MotionExecutionType.Auto"/>.
		/// </summary>
		bool MotionExecutionLog { get; set; }

		/// <summary>
		/// Address of the online machine
		/// </summary>
		string OnlineAddress { get; set; }

		/// <summary>
		/// Mode with which the online machine can be reached.
		/// </summary>
		OnlineConnectionMode OnlineConnectionMode { get; set; }


		/// <summary>
		/// Gets or sets the running mode in <see cref="OnlineConnectionMode.Robotinho"/>.
		/// </summary>
		SimulationMode OnlineSimulationMode { get; set; }

		/// <summary>
		/// Whether to print method calls
		/// </summary>
		bool PrintMethodCalls { get; set; }

		/// <summary>
		/// The name of the module that is located on the robot
		/// </summary>
		string ProgramModuleName { get; set; }

		/// <summary>
		/// The mode in which a program is executed
		/// </summary>
		StepMode ProgramStepMode { get; set; }

		/// <summary>
		/// Gets or sets the KSS/RCS version used when generated KRL/DAT files are checked with e.g. Robot-Guide.
		/// The setting is also part of any code generation and can influence the generated results.
		/// </summary>
		string RcsVersion { get; set; }

		/// <summary>
		/// The folder on the robot where the program is saved
		/// </summary>
		Uri RobotDataFolder { get; set; }

        /// <summary>
        /// Gets the KRL executor currently assigned to this configuration.
        /// </summary>
        IKrlRobotExecutor RobotExecutor { get; }

		/// <summary>
		/// Gets the submit configurations.
		/// </summary>
		IReadOnlyList<ISimulationSubmitConfiguration> StartSubmits { get; }

        /// <summary>
        /// Whether the robot DAT-file should be regenerated accordingly to changes in the data cells.
        /// </summary>
        bool TraceDataRecording { get; set; }

        /// <summary>
        /// Robot trace by robot data
        /// </summary>
        bool UseRobotDataGeneration { get; set; }

        /// <summary>
        /// Defines whether the program reset after an end of the program.
        /// </summary>
        ProgramEndMode ProgramEndMode { get; set; }


		/// <summary>
		/// Gets a list of the possible RCS versions this configuration is verified to run with.
		/// </summary>
		/// <returns>Array of RCS versions.</returns>
		IEnumerable<string> GetSupportedRcsVersions();

        /// <summary>
        /// Removes an module to run when the corresponding source program is submitted to the running program.
        /// </summary>
        /// <param name="interpreterType">Interpreter to remove.</param>
        void RemoveStartSubmit(InterpreterType interpreterType);

        /// <summary>
        /// Removes an module to run when the corresponding source program is submitted to the running program.
        /// </summary>
        /// <param name="moduleName">Interpreter specified by module to be removed.</param>
        void RemoveStartSubmit(string moduleName);

        /// <summary>
        /// Sets an module to run when the corresponding source program is submitted to the running program.
        /// </summary>
        /// <param name="interpreterType">Interpreter to submit.</param>
        /// <param name="moduleName">The submitted module name should be prefix with a slash.</param>
        void SetStartSubmit(InterpreterType interpreterType, string moduleName);

        /// <summary>
        /// Sets an module to run when the corresponding source program is submitted to the running program.
        /// </summary>
        /// <param name="moduleName">The submitted module name should be prefix with a slash.</param>
        void SetStartSubmit(string moduleName);
    }
}
