using LanviTix.ProgrammingCore.Programs;
using BelneVel.Krl2.Io;
using BelneVel.KrlController.Core;
using System;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Defines a service interface that is able to control the simulation in real-time.
    /// </summary>
    public interface ISimulationControl
    {
        /// <summary>
        /// Raised when the simulation will change its state.
        /// </summary>
        event EventHandler<SimulationStateChangingEventArgs> SimulationStateChanging;

        /// <summary>
        /// Raised when the simulation changed its state.
        /// </summary>
        event EventHandler<SimulationStateChangedEventArgs> SimulationStateChanged;

        /// <summary>
        /// Raised when the <see cref="SimulationResetRequired"/> was changed.
        /// </summary>
        event EventHandler SimulationResetRequiredChanged;

        /// <summary>
        /// Raised when <see cref="SpeedFactor"/> has changed.
        /// </summary>
        event EventHandler SpeedFactorChanged;

        /// <summary>
        /// Gets or sets the state of the current simulation.
        /// </summary>
        SimulationState SimulationState { get; }

        /// <summary>
        /// Gets a value
        /// </summary>
        bool SimulationResetRequired { get; }

        /// <summary>
        /// Gets a value indicating whether or not the simulation is initializing.
        /// </summary>
        bool IsInitializingSimulation { get; }

        /// <summary>
        /// Gets a value indicating whether or not the simulation is resetting.
        /// </summary>
        bool IsResettingSimulation { get; }

        /// <summary>
        /// Gets the current simulation speed factor.
        /// </summary>
        double SpeedFactor { get; }

        /// <summary>
        /// Gets elapsed simulation time.
        /// </summary>
        TimeSpan SimulationTime { get; }

        /// <summary>
        /// Gets the interpreter for the passed <paramref name="program"/>.
        /// </summary>
        /// <remarks>
        /// Warning: Never use the <see cref="IInterpreter.StepMode"/> or <see cref="IInterpreter.PlaybackMode"/>
        /// of the returned interpreter. This may lead to a dead-lock.
        /// </remarks>
        /// <param name="program">Program to search interpreter for.</param>
        /// <returns>Interpreter to program or <c>null</c> on error.</returns>
        IInterpreter GetKrlInterpreter(IManagedProgram program);

        /// <summary>
        /// Gets the interpreter for the passed <paramref name="file"/>.
        /// </summary>
        /// <remarks>
        /// Warning: Never use the <see cref="IInterpreter.StepMode"/> or <see cref="IInterpreter.PlaybackMode"/>
        /// of the returned interpreter. This may lead to a dead-lock.
        /// </remarks>
        /// <param name="file"></param>
        /// <returns>Interpreter to program or <c>null</c> on error.</returns>
        IInterpreter GetKrlInterpreter(IKrlFile file);

        /// <summary>
        /// Gets the KRC instance for a robot.
        /// </summary>
        /// <param name="robotComponent">Robot to resolve KRC for.</param>
        /// <returns>KRC controlling <paramref name="robotComponent"/> or <c>null</c> on error.</returns>
        IKrlController GetKrlController(ISimComponent robotComponent);

        /// <summary>
        /// Gets the KRC instance that has takes control over the program in the passed <paramref name="file"/>.
        /// </summary>
        /// <param name="file">File that contains an KRL program (.SRC) File.</param>
        /// <returns>KRC controlling the file or null on error.</returns>
        IKrlController GetKrlController(IKrlFile file);

        /// <summary>
        /// Sets the passed <paramref name="robotComponent"/> into an error state and forces the KRC (using
        /// <see cref="GetKrlController"/>) to stop without bringing the robot to a reference position.
        /// </summary>
        /// <param name="robotComponent">Robot to be put into error state.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <remarks>Error state is necessary or else will the KrlController go back in play mode when the program stops.</remarks>
        void StopWithError(ISimComponent robotComponent, string errorMessage);
    }
}
