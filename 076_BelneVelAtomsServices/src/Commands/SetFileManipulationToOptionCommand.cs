/*
 * Attaches a list of file-manipulation containers to an option description, as a named command
 * built on an object store. The two-argument Execute stores both inputs in the public properties
 * and then calls the parameterless Execute inherited from CommandBase. DoExecute, the override of
 * the base hook, reads those two properties and hands them to
 * FileManipulationAccessor.SetFileManipulations.
 */
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;
using BelneVel.AtomsServices.OptionHandling.FileManipulations;
using System.Collections.Generic;

namespace BelneVel.AtomsServices.Commands
{
    /// <inheritdoc cref="ISetFileManipulationToOptionCommand" />
    public class SetFileManipulationToOptionCommand : CommandBase, ISetFileManipulationToOptionCommand
    {
        /// <inheritdoc />
        public SetFileManipulationToOptionCommand(IObjectStore objectStore) : base(objectStore) { }

        /// <inheritdoc />
        public IList<DependencyFileInfoContainer<FileManipulation>> FileManipulationContainers { get; set; }

        /// <inheritdoc />
        public IOptionDescription OptionDescription { get; set; }

        /// <inheritdoc />
        public void Execute(IList<DependencyFileInfoContainer<FileManipulation>> fileManipulationContainers, IOptionDescription optionDescription)
        {
            // Both properties are set before Execute runs, so DoExecute works on the values passed
            // to this call and not on any left from an earlier call.
            OptionDescription = optionDescription;
            FileManipulationContainers = fileManipulationContainers;
            Execute();
        }

        /// <inheritdoc />
        public override string CommandName => "BelneVel.SetFileManipulationToOptionCommand";

        /// <inheritdoc cref="CommandBase.DoExecute" />
        protected override void DoExecute()
        {
            // The containers and option are forwarded as they are, with null as the third
            // argument; this method does no null check on either property.
            FileManipulationAccessor.SetFileManipulations(FileManipulationContainers, OptionDescription, null);
        }
    }
}
