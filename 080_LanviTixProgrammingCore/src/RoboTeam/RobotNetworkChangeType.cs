using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.RoboTeam;

/// <summary>
/// Describes the allowed <see cref="RobotNetworkChangedEventArgs"/> changes.
/// </summary>
public enum RobotNetworkChangeType
{
    /// <summary>
    /// Property <see cref="IRobotNetwork.Name"/> has changed.
    /// </summary>
    Name,

    /// <summary>
    /// Property <see cref="IRobotNetwork.TimeMaster"/> has changed.
    /// </summary>
    TimeMaster,

    /// <summary>
    /// New <see cref="ISimComponent"/> is added as a member of the network.
    /// </summary>
    MemberAdded,

    /// <summary>
    /// <see cref="ISimComponent"/> is removed as a member of the network.
    /// </summary>
    MemberRemoved,

    /// <summary>
    /// New <see cref="IRoboTeam"/> was added.
    /// </summary>
    RoboTeamAdded,

    /// <summary>
    /// <see cref="IRoboTeam"/> was removed.
    /// </summary>
    RoboTeamRemoved,

    /// <summary>
    /// <see cref="IRoboTeam.Name"/> of a <see cref="IRoboTeam"/> has changed.
    /// </summary>
    RoboTeamName,

    /// <summary>
    /// <see cref="IRoboTeam.SharedPendant"/> of a <see cref="IRoboTeam"/> has changed.
    /// </summary>
    RoboTeamSharedPendant,

    /// <summary>
    /// <see cref="IRoboTeam.Semaphores"/> of a <see cref="IRoboTeam"/> has changed.
    /// </summary>
    RoboTeamSemaphores,

    /// <summary>
    /// <see cref="IRoboTeam.SemaphoresRestore"/> of a <see cref="IRoboTeam"/> has changed.
    /// </summary>
    RoboTeamSemaphoresRestore,

    /// <summary>
    /// New <see cref="ISimComponent"/> is added as a member in a <see cref="IRoboTeam"/>.
    /// </summary>
    RoboTeamMemberAdded,

    /// <summary>
    /// <see cref="ISimComponent"/> is removed as a member from a <see cref="IRoboTeam"/>.
    /// </summary>
    RoboTeamMemberRemoved,
    // Names used by the RoboTeam code (147): the same changes under the names its raisers and listeners use, and the changes only it reports.
    NameChanged = Name,
    Renamed = Name,
    DisplayName = Name,
    TimeMasterChanged = TimeMaster,
    AddMember = MemberAdded,
    SimComponentAdded = MemberAdded,
    RemoveMember = MemberRemoved,
    MemberDeleted = MemberRemoved,
    SimComponentRemoved = MemberRemoved,
    RobotTeamAdded = RoboTeamAdded,
    AddTeam = RoboTeamAdded,
    RobotTeamDeleted = RoboTeamRemoved,
    RemoveTeam = RoboTeamRemoved,
    RoboTeamNameChanged = RoboTeamName,
    RoboTeamSharedPendantChanged = RoboTeamSharedPendant,
    SetSharedPendant = RoboTeamSharedPendant,
    RoboTeamSemaphoresChanged = RoboTeamSemaphores,
    AddSemaphore = RoboTeamSemaphores,
    RoboTeamSemaphoresRestoreChanged = RoboTeamSemaphoresRestore,
    AddMemberToTeam = RoboTeamMemberAdded,
    RemoveMemberFromTeam = RoboTeamMemberRemoved,
    RemoveSemaphore = 12,
    SetSharedSafetyMaster = 13,
    Deleted = 14,
    MaterialChanged = 15,
    ComponentSet = 16,
    ComponentRemoved = 17,
    RobotMemberAdded,
    RobotMemberRemoved,
    DeviceCoordinatorAdded,
    DeviceCoordinatorRemoved,
    IoCommunicationMemberAdded,
    IoCommunicationMemberRemoved,
}
