using TelveVo.Create3D;
using BelneVel.KrlController.Core;
using BelneVel.KrlController.Core.Messaging;
using System;

namespace LanviTix.ProgrammingCore.Simulation;

/// <summary>
/// Interface that provides access to the simulation controller and its resources.
/// </summary>
public interface ISimulationController : IDisposable
{
    /// <summary>
    /// Occurs, when the available capabilities of the <see cref="IKrlController"/> of this <see cref="ISimulationController"/> have changed.
    /// </summary>
    event EventHandler<ControllerCapabilitiesChangedEventArgs>? CapabilitiesChanged;

    /// <summary>
    /// Occurs, when the <see cref="IKrlController"/> of this <see cref="ISimulationController"/> has been paused
    /// because of an interpreter-instruction (e.g. HALT-instruction).
    /// </summary>
    event EventHandler<InterpreterStateChangedEventArgs> InterpreterStopped;

    /// <summary>
    /// Occurs when a message has been added.
    /// </summary>
    event EventHandler<MessagesChangedEventArgs> MessageAdded;

    /// <summary>
    /// Occurs when a robot must reset its simulation configuration (e.g. if a system file has changed that is relevant for configuring an exetension at simulation choice).
    /// </summary>
    event EventHandler ResetRequired;

    /// <summary>
    /// Gets the <see cref="ISimulationConfiguration"/> of the underlying robot.
    /// </summary>
    ISimulationConfiguration SimulationConfiguration { get; }

    /// <summary>
    /// Returns all capabilities of the <see cref="IKrlController"/> of this <see cref="ISimulationController"/>
    /// (both confirmed by motion-groups and no motion-groups)
    /// </summary>
    ControllerCapability Capabilities { get; }

    /// <summary>
    /// Gets the simulation controlled component.
    /// </summary>
    ISimComponent Component { get; }

    /// <summary>
    /// Gets the id of the <see cref="IKrlController"/> and this <see cref="ISimulationController"/>.
    /// </summary>
    string Id { get; }

    /// <summary>
    /// Gets the associated <see cref="IKrlController"/>.
    /// </summary>
    IKrlController KrlController { get; }

    /// <summary>
    /// Gets the <see cref="Online.SimulationMode"/> of this <see cref="ISimulationController"/>.
    /// </summary>
    Online.SimulationMode SimulationMode { get; }

    /// <summary>
    /// Gets the associated <see cref="BelneVel.KrlController.Core.StepMode"/>.
    /// </summary>
    StepMode StepMode { get; set; }

    /// <summary>
    /// Continues the simulation after a pause or cancel.
    /// </summary>
    void Continue();

    /// <summary>
    /// Returns a <see cref="ISimulationOperationContext"/>.
    /// The context is used with the robot/controller using the <see cref="IKrlController"/>.
    /// </summary>
    ISimulationOperationContext GetOperationContext();

    /// <summary>
    /// Initializes the <see cref="ISimulationController"/>; this is done only once before using the <see cref="ISimulationController"/> to execute programs.
    /// </summary>
    void Initialize(SimulationContext simulationContext, System.Threading.CancellationToken cancellationToken);

    /// <summary>
    /// Pauses the simulation.
    /// </summary>
    void Pause();

    /// <summary>
    /// Starts the simulation.
    /// </summary>
    void Start();

    /// <summary>
    /// Stops the simulation.
    /// </summary>
    void Stop();
}
