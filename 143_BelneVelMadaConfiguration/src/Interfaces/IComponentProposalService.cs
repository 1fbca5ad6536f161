using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.Connections;

namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// Lists component proposals for a controller and applies a chosen one. Applying removes
    /// components before adding the new ones and reports success.
    /// </summary>
    public interface IComponentProposalService
    {
        /// <summary>
        /// Applies a proposal. This removes components and applies new components to a given controller.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="proposal">The proposal.</param>
        /// <returns><c>True</c> if successfull, otherwise <c>false</c>.</returns>
        bool Apply(IDeviceController controller, ProposalControllerItem proposal);
        /// <summary>
        /// Gets all machine and controller component proposals for a given controller.
        /// </summary>
        /// <param name="controller">The controller to get proposals for.</param>
        /// <returns>A collection of <see cref="ControllerProposal" />.</returns>
        IEnumerable<ControllerProposal> GetProposals(IDeviceController controller);
    }
}
