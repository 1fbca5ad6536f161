using System.Collections.Generic;

using Syritia.ObjectStore;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Add robo team to device controllers
    /// </summary>
    public interface IAddRoboTeamCommand : ICommand
    {
        /// <summary>
        /// Cell
        /// </summary>
        ICell Cell { get; set; }

        /// <summary>
        /// The created roboteam
        /// </summary>
        IRoboTeam CreatedTeam { get; }

        /// <summary>
        /// The network the device controllers would be added
        /// </summary>
        IRobotsNetwork Network { get; set; }

        /// <summary>
        /// Name will be displayed in Syritia
        /// </summary>
        string DisplayName { get; set; }
        
        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="displayName">
        /// Name will be displayed in Syritia
        /// </param>
        void Execute(string displayName);

        /// <summary>
        /// Executes
        /// </summary>
        /// <param name="displayName">
        /// Name will be displayed in Syritia
        /// </param>
        /// <param name="teamMembers">
        /// All devicecontroller in the roboteam
        /// </param>
        void Execute(string displayName, IEnumerable<IDeviceController> teamMembers);
    }
}
