using System;
using System.Collections.Generic;
using BelneVel.Contracts.DataAccess;
using BelneVel.OnlineServicesFacade;
using Landalia.Projector.Model;
using TelveVo.UX.Shared;

namespace LanviTix.MadaService.SceneOnlineDiff
{
    /// <summary>
    /// Compares the machines of a cell model's controller with the machine definitions
    /// (<c>MACHINE_DEF[]</c>) of the controller online.
    /// </summary>
    public sealed class SceneOnlineDiffDetector
    {
        private const string MachineDefinitions = "MACHINE_DEF[]";

        private readonly ICredentialProvider credentialProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="SceneOnlineDiffDetector"/> class.
        /// </summary>
        /// <param name="credentialProvider">The credentials of the logged in user for the controller.</param>
        /// <param name="commandRegistry">The host's command registry; the comparison needs no command.</param>
        public SceneOnlineDiffDetector(ICredentialProvider credentialProvider, ICommandRegistry commandRegistry)
        {
            this.credentialProvider = credentialProvider;
        }

        /// <summary>
        /// Gets the differences between a controller of the cell model and the controller at an address:
        /// each machine of the model whose name is missing in the online machine definitions is an error.
        /// A controller that cannot be read gives one error entry.
        /// </summary>
        /// <param name="cell">The cell model.</param>
        /// <param name="controller">The controller of the cell to compare.</param>
        /// <param name="ipAddress">The address of the controller online.</param>
        /// <returns>The differences found.</returns>
        public SceneOnlineDiffResult GetDifferences(Cell cell, Controller controller, string ipAddress)
        {
            string online;

            try
            {
                using (var dataAccess = new DataAccessFacade(ipAddress, this.credentialProvider))
                {
                    DataValue value = dataAccess.Read(new DataIdentifier(MachineDefinitions));
                    online = value != null && value.IsAvailable ? value.CurrentValue?.Value?.ToString() : null;
                }
            }
            catch (Exception exception)
            {
                return new SceneOnlineDiffResult(new[]
                {
                    new SceneOnlineDiffEntry(SceneOnlineDiffType.Error, exception.Message, controller.Name, ipAddress),
                });
            }

            if (online == null)
            {
                return new SceneOnlineDiffResult(new[]
                {
                    new SceneOnlineDiffEntry(SceneOnlineDiffType.Error, MachineDefinitions + " not available", controller.Name, ipAddress),
                });
            }

            var entries = new List<SceneOnlineDiffEntry>();

            foreach (Machine machine in controller.Machines)
            {
                if (online.IndexOf(machine.Name, StringComparison.OrdinalIgnoreCase) < 0)
                {
                    entries.Add(new SceneOnlineDiffEntry(SceneOnlineDiffType.Error, "Machine not on the controller", machine.Name, online));
                }
            }

            return new SceneOnlineDiffResult(entries);
        }
    }
}
