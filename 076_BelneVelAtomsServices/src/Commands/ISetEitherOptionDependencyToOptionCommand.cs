using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.EitherOptionDependency;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Set <see cref="EitherOptionDependency"/> to an option
    /// </summary>
    public interface ISetEitherOptionDependencyToOptionCommand
    {
        /// <summary>
        /// Gets or sets the either option dependencies.
        /// </summary>
        IEnumerable<EitherOptionDependency> EitherOptionDependencies { get; set; }

        /// <summary>
        /// Gets or sets the option description.
        /// </summary>
        IOptionDescription OptionDescription { get; set; }

        /// <summary>
        /// Execute the command
        /// </summary>
        /// <param name="eitherOptionDependencies">
        /// The either option dependencies.
        /// </param>
        /// <param name="optionDescription">
        /// The option description.
        /// </param>
        void Execute(IEnumerable<EitherOptionDependency> eitherOptionDependencies, IOptionDescription optionDescription);
    }
}
