using Syritia.ObjectStore;

using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command to remove a <see cref="IRobotsNetwork"/>
    /// </summary>
    public interface IRemoveRobotsNetworkCommand : ICommand
    {
        /// <summary>
        /// Network to remove.
        /// </summary>
        IRobotsNetwork RobotsNetwork { get; set; }
    }
}
