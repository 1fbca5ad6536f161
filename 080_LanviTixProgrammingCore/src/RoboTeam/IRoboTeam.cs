using System;
using System.Collections.Generic;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.RoboTeam;

/// <summary>
/// Interface that describes the behavior of a RoboTeam.
/// </summary>
public interface IRoboTeam : IPropertyContainer, IBatchModeObject
{
    /// <summary>
    /// Occurs when <see cref="Name"/> has changed.
    /// </summary>
    event EventHandler NameChanged;

    /// <summary>
    /// Occurs when <see cref="SharedPendant"/> has changed.
    /// </summary>
    event EventHandler SharedPendantChanged;

    /// <summary>
    /// Occurs when <see cref="IRoboTeam.Semaphores"/> has changed.
    /// </summary>
    event EventHandler SemaphoresChanged;

    /// <summary>
    /// Occurs when <see cref="SemaphoresRestore"/> has changed.
    /// </summary>
    event EventHandler SemaphoresRestoreChanged;

    /// <summary>
    /// Occurs when a new <see cref="ISimComponent"/> is added as a member.
    /// </summary>
    event EventHandler<NetworkMemberEventArgs> MemberAdded;

    /// <summary>
    /// Occurs when a <see cref="ISimComponent"/> is removed from <see cref="IRoboTeam"/>,
    /// because it is either removed or set to another <see cref="IRoboTeam"/>.
    /// </summary>
    event EventHandler<NetworkMemberEventArgs> MemberRemoved;

    /// <summary>
    /// Gets the underlying <see cref="ISimNode"/>.
    /// </summary>
    ISimNode Node { get; }

    /// <summary>
    /// Gets the associated <see cref="IRobotNetwork"/>.
    /// </summary>
    IRobotNetwork RobotNetwork { get; }

    /// <summary>
    /// Gets or sets the name of this team.
    /// </summary>
    string Name { get; set; }

    /// <summary>
    /// Gets or sets a value whether to use one shared pendant on all team members.
    /// </summary>
    bool SharedPendant { get; set; }

    /// <summary>
    /// Gets the collection of semaphores that is monitored by this team.
    /// </summary>
    IReadOnlyList<ISemaphore> Semaphores { get; }

    /// <summary>
    /// Gets or sets whether the state of all monitored semaphores should be restored when the controller
    /// is restarted or another program is selected.
    /// </summary>
    bool SemaphoresRestore { get; set; }

    /// <summary>
    /// Returns a collection of all team members.
    /// </summary>
    IEnumerable<ISimComponent> GetMembers();

    /// <summary>
    /// Adds a new semaphore with a default name to this team.
    /// </summary>
    ISemaphore AddSemaphore();

    /// <summary>
    /// Adds a new semaphore to this team.
    /// </summary>
    /// <param name="name">The semaphore name.</param>
    ISemaphore AddSemaphore(string name);

    /// <summary>
    /// Clears all monitored semaphores of this team.
    /// </summary>
    void ClearSemaphores();

    /// <summary>
    /// Used to remove the team - schedule deletion of node.
    /// </summary>
    void Remove();
}
