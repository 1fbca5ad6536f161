using System;
using System.Collections.Generic;

namespace LanviTix.ProgrammingCore.RoboTeam;

/// <summary>
/// Interface that describes the behavior of a RoboTeam manager that provides access to
/// all available <see cref="IRobotNetwork"/>s.
/// </summary>
public interface IRoboTeamManager
{
    /// <summary>
    /// Occurs when a <see cref="IRobotNetwork"/> was added.
    /// </summary>
    event EventHandler<RobotNetworkEventArgs> RobotNetworkAdded;

    /// <summary>
    /// Occurs when a <see cref="IRobotNetwork"/> was removed.
    /// </summary>
    event EventHandler<RobotNetworkEventArgs> RobotNetworkRemoved;

    /// <summary>
    /// Occurs when a <see cref="IRobotNetwork"/> has Changed using batch model.
    /// </summary>
    event EventHandler<RobotNetworkChangedEventArgs> RobotNetworkChanged;

    /// <summary>
    /// Gets an unmodifiable collection of available <see cref="IRobotNetwork"/>s.
    /// </summary>
    ICollection<IRobotNetwork> RobotNetworks { get; }

    /// <summary>
    /// Adds a new <see cref="IRobotNetwork"/>.
    /// </summary>
    IRobotNetwork AddRobotNetwork();
}
