using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.RoboTeam;

/// <summary>
/// Interface that describes the behavior of a RoboTeam provider for a specific
/// <see cref="ISimComponent"/>.
/// </summary>
public interface IRoboTeamProvider
{
    /// <summary>
    /// Gets the <see cref="IRoboTeam"/>.
    /// </summary>
    IRoboTeam RoboTeam { get; }
}
