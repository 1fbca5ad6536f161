/*
 * Attaches a sequence of platform dependencies to an option description, as a named command built
 * on an object store. The two-argument Execute stores both inputs in the public properties and
 * then calls the parameterless Execute inherited from CommandBase. DoExecute, the override of the
 * base hook, passes them to PlatformDependencyAccessor.SetPlatformDependencies.
 */
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.PlatformDependency;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.PlatformDependencies;
using System.Collections.Generic;

namespace BelneVel.AtomsServices.Commands
{
    /// <inheritdoc cref="ISetPlatformDependencyToOptionCommand" />
    public class SetPlatformDependencyToOptionCommand : CommandBase, ISetPlatformDependencyToOptionCommand
    {
        /// <inheritdoc />
        public SetPlatformDependencyToOptionCommand(IObjectStore objectStore) : base(objectStore) { }

        /// <inheritdoc cref="CommandBase.CommandName" />
        public override string CommandName => "BelneVel.SetPlatformDependencyToOptionCommand";

        /// <inheritdoc />
        public IEnumerable<PlatformDependency> PlatformDependencies { get; set; }

        /// <inheritdoc />
        public IOptionDescription OptionDescription { get; set; }

        /// <inheritdoc />
        public void Execute(IEnumerable<PlatformDependency> platformDependencies, IOptionDescription optionDescription)
        {
            // Only the sequence reference is stored, so a lazily built sequence is not enumerated
            // here.
            PlatformDependencies = platformDependencies;
            OptionDescription = optionDescription;
            Execute();
        }

        /// <inheritdoc cref="CommandBase.DoExecute" />
        protected override void DoExecute()
        {
            // Unlike the file commands, this accessor call takes just two arguments, and neither
            // value is checked for null first.
            PlatformDependencyAccessor.SetPlatformDependencies(PlatformDependencies, OptionDescription);
        }
    }
}
