using BelneVel.KrlController.Core;
using System;
using System.Threading;

namespace LanviTix.ProgrammingCore.Simulation;

/// <summary>
/// Interface that describes the context of a simulation operation.
/// </summary>
public interface ISimulationOperationContext
{
    /// <summary>
    /// Occurs when the <see cref="ISimulationController"/> has been granted the right to control the <see cref="IKrlController"/>.
    /// </summary>
    event EventHandler AccessGranted;

    /// <summary>
    /// Occurs when the right for controlling the <see cref="IKrlController"/> is going to be revoked from the <see cref="ISimulationController"/>.
    /// </summary>
    event EventHandler AccessRevoked;

    /// <summary>
    /// Returns whether controlling access to the <see cref="IKrlController"/> is granted to the <see cref="ISimulationController"/>.
    /// </summary>
    bool HasAccess();

    /// <summary>
    /// Requests access for controlling the <see cref="IKrlController"/>.
    /// </summary>
    /// <param name="cancellationToken">Cancellationtoken. May be <see cref="CancellationToken.None"/>.</param>
    void RequestAccess(CancellationToken cancellationToken);

    /// <summary>
    /// Requests access for controlling the <see cref="IKrlController"/>.
    /// </summary>
    void RequestAccess(Action<string> accessNotifyMessage, CancellationToken cancellationToken);

    /// <summary>
    /// Simulates, process etc. the underlying robot in increments.
    /// </summary>
    /// <param name="percentage">Represents a percentage of the current user defined simulation speed.</param>
    void Operate(double percentage);

    /// <summary>
    /// Starts operation on the controller, after which Operate advances it in steps.
    /// </summary>
    void Start();

    /// <summary>
    /// Ends operation on the controller and pairs with Start.
    /// </summary>
    void Stop();
}
