using System;
using System.Collections.Generic;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.RoboTeam;

/// <summary>
/// Interface that describes the behavior of a RobotNetwork.
/// </summary>
public interface IRobotNetwork : IPropertyContainer, IBatchModeObject
{
    /// <summary>
    /// Occurs when something has changed.
    /// </summary>
    event EventHandler<RobotNetworkChangedEventArgs> Changed;

    /// <summary>
    /// Occurs when the name of this network has changed.
    /// </summary>
    event EventHandler NameChanged;

    /// <summary>
    /// Occurs when the time master of this network has changed.
    /// </summary>
    event EventHandler TimeMasterChanged;

    /// <summary>
    /// Occurs when a new <see cref="ISimComponent"/> is registered in this network.
    /// </summary>
    event EventHandler<NetworkMemberEventArgs> MemberAdded;

    /// <summary>
    /// Occurs when a <see cref="ISimComponent"/> is removed from this network,
    /// because it is either removed or set to another <see cref="IRobotNetwork"/>.
    /// </summary>
    event EventHandler<NetworkMemberEventArgs> MemberRemoved;

    /// <summary>
    /// Occurs when a <see cref="IRoboTeam"/> was added.
    /// </summary>
    event EventHandler<RoboTeamEventArgs> RoboTeamAdded;

    /// <summary>
    /// Occurs when a <see cref="IRoboTeam"/> was removed.
    /// </summary>
    event EventHandler<RoboTeamEventArgs> RoboTeamRemoved;

    /// <summary>
    /// Occurs when a <see cref="IRoboTeam"/> name was changed.
    /// </summary>
    event EventHandler<RoboTeamEventArgs> RoboTeamNameChanged;

    /// <summary>
    /// Occurs when a <see cref="IRoboTeam"/> shared pendant was changed.
    /// </summary>
    event EventHandler<RoboTeamEventArgs> RoboTeamSharedPendantChanged;

    /// <summary>
    /// Occurs when a <see cref="IRoboTeam"/> semaphores was changed.
    /// </summary>
    event EventHandler<RoboTeamEventArgs> RoboTeamSemaphoresChanged;

    /// <summary>
    /// Occurs when a <see cref="IRoboTeam"/> restore semaphores option was changed.
    /// </summary>
    event EventHandler<RoboTeamEventArgs> RoboTeamSemaphoresRestoreChanged;

    /// <summary>
    /// Occurs when a <see cref="ISimComponent"/> was added to a <see cref="IRoboTeam"/> in this network.
    /// </summary>
    event EventHandler<NetworkMemberEventArgs> RoboTeamMemberAdded;

    /// <summary>
    /// Occurs when a <see cref="ISimComponent"/> was removed from a <see cref="IRoboTeam"/> in this network.
    /// </summary>
    event EventHandler<NetworkMemberEventArgs> RoboTeamMemberRemoved;

    /// <summary>
    /// Gets the simulation component of this network.
    /// </summary>
    ISimComponent Component { get; }

    /// <summary>
    /// Gets or sets the name of this network.
    /// </summary>
    string Name { get; set; }

    /// <summary>
    /// Gets or sets the time master of this network.
    /// </summary>
    ISimComponent TimeMaster { get; set; }

    /// <summary>
    /// Gets all available <see cref="IRoboTeam"/>s in this network.
    /// </summary>
    IEnumerable<IRoboTeam> GetRoboTeams();

    /// <summary>
    /// Gets all members of this network, excluding members of registered <see cref="IRoboTeam"/>s.
    /// </summary>
    IEnumerable<ISimComponent> GetMembers();

    /// <summary>
    /// Gets all members of this network including members of registered <see cref="IRoboTeam"/>s.
    /// </summary>
    IEnumerable<ISimComponent> GetAllMembers();

    /// <summary>
    /// Creates a new <see cref="IRoboTeam"/> in this network.
    /// </summary>
    IRoboTeam CreateNewRoboTeam();
}
