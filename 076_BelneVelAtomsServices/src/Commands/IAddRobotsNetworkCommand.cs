using System.Collections.Generic;
using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Add robots network
    /// </summary>
    public interface IAddRobotsNetworkCommand : ICommand
    {
        /// <summary>
        /// The cell
        /// </summary>
        ICell Cell { get; set; }

        /// <summary>
        /// The created robots network
        /// </summary>
        IRobotsNetwork CreatedNetwork { get; }

        /// <summary>
        /// The name will be displayed in Syritia
        /// </summary>
        string DisplayName { get; set; }

        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="name">
        /// The name will be displayed in Syritia
        /// </param>
        void Execute(string name);

        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="name">
        /// The name will be displayed in Syritia
        /// </param>
        /// <param name="networkMembers">
        /// All devicecontroller which joint into the network
        /// </param>
        void Execute(string name, IEnumerable<IDeviceController> networkMembers);
    }
}
