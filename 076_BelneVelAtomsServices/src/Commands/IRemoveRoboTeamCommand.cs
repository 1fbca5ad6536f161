using Syritia.ObjectStore;

using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command to remove a <see cref="IRoboTeam"/>
    /// </summary>
    public interface IRemoveRoboTeamCommand : ICommand
    {
        /// <summary>
        /// Team to remove.
        /// </summary>
        IRoboTeam RoboTeam { get; set; }
    }
}
