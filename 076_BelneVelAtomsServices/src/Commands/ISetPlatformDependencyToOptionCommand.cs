using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.PlatformDependency;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command to save platform dependencies to an option
    /// </summary>
    public interface ISetPlatformDependencyToOptionCommand
    {
        /// <summary>
        /// Gets or sets the platform dependencies.
        /// </summary>
        IEnumerable<PlatformDependency> PlatformDependencies { get; set; }

        /// <summary>
        /// The option which has the platform dependencies to save
        /// </summary>
        IOptionDescription OptionDescription { get; set; }

        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="platformDependencies">
        /// The platform dependencies.
        /// </param>
        /// <param name="optionDescription">
        /// The option description.
        /// </param>
        void Execute(IEnumerable<PlatformDependency> platformDependencies, IOptionDescription optionDescription);
    }
}
