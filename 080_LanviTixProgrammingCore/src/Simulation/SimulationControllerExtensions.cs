using TelveVo.Create3D;
using LanviTix.Progress;
using System.Collections.Generic;
using System.Threading;
using LanviTix.ProgrammingCore.Execution;

namespace LanviTix.ProgrammingCore.Simulation;

/// <summary>
/// Interface that defines the basic behavior and customization points of a simulation controller.
/// </summary>
public interface ISimulationControllerExtension
{
    /// <summary>
    /// Defines the execution order of this component, compared to all other<see cref="ISimulationControllerExtension"/>s in one component at
    /// simulation configuration.
    /// </summary>
    double? Priority { get; }

    /// <summary>
    /// Is called to check whether the <see cref="ISimulationControllerExtension"/> should be applied for the given component.
    /// </summary>
    bool IsApplyable(ISimComponent component);

    /// <summary>
    /// Is called when the simulation controller has been created.
    /// </summary>
    void OnCreated(ISimulationController controller);

    /// <summary>
    /// Is called when the simulation controller has been disposed.
    /// </summary>
    void OnDisposed(ISimulationController controller);

    /// <summary>
    /// Is called when initialization of a robot controller simulation is requested.
    /// </summary>
    /// <remarks>
    /// The <see cref="ISimulationControllerExtension"/> should report to parent progresses.
    /// </remarks>
    void OnInitialized(ISimulationController controller, IProgressReporter progressReporter,
        CancellationToken cancellationToken);
}

/// <summary>
/// Interface that describes the behavior of service that provides access to the
/// the applicable <see cref="ISimulationControllerExtension"/>s and <see cref="ISimulationExtension"/>s.
/// </summary>
public interface ISimulationExtensionProvider
{
    /// <summary>
    /// Returns the appropriate <see cref="ISimulationControllerExtension"/>s for the given <see cref="ISimComponent"/>.
    /// </summary>
    IEnumerable<ISimulationControllerExtension> GetControllerExtensions(ISimComponent component);

    /// <summary>
    /// Returns the appropriate <see cref="ISimulationExtension"/>s for the given collection of <see cref="ISimComponent"/>.
    /// </summary>
    IEnumerable<ISimulationExtension> GetExtensions(IEnumerable<ISimComponent> components);
}

/// <summary>
/// Interface that defines the basic behavior and customization points of a component.
/// </summary>
public interface ISimulationExtension
{
    /// <summary>
    /// Used to order the run of <see cref="ISimulationExtension"/>s.
    /// </summary>
    string? DependsOn { get; }

    /// <summary>
    /// Is called to check whether the <see cref="ISimulationExtension"/> should be applied for the given components.
    /// </summary>
    bool IsApplyable(IEnumerable<ISimComponent> components);

    /// <summary>
    /// Is called when initialization of a simulation is requested.
    /// </summary>
    /// <remarks>
    /// The <see cref="ISimulationExtension"/> should report to parent progresses.
    /// </remarks>
    void OnSimulationInitialized(IEnumerable<ISimulationController> simulationControllers,
        IProgressReporter progressReporter, CancellationToken cancellationToken);
}

/// <summary>
/// Interface that describes the behavior of <see cref="ISimulationController"/> factories.
/// </summary>
public interface ISimulationControllerFactory
{
    /// <summary>
    /// Get a controller for a robot.
    /// </summary>
    /// <param name="krlRobotExecutor">The <see cref="IKrlRobotExecutor"/> used for this controller.</param>
    /// <returns>A new instance of <see cref="ISimulationController"/>.</returns>
    ISimulationController GetController(IKrlRobotExecutor krlRobotExecutor);
}
