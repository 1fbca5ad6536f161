/*
 * Attaches a list of file-update-action containers to an option description, as a named command
 * built on an object store. The two-argument Execute stores both inputs in the public properties
 * and then calls the parameterless Execute inherited from CommandBase. DoExecute, the override of
 * the base hook, passes those properties to FileUpdateActionAccessor.SetFileUpdateActions.
 */
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileUpdate;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;
using BelneVel.AtomsServices.OptionHandling.FileUpdate;
using System.Collections.Generic;

namespace BelneVel.AtomsServices.Commands
{
    /// <inheritdoc cref="ISetFileUpdateActionToOptionCommand" />
    public class SetFileUpdateActionToOptionCommand : CommandBase, ISetFileUpdateActionToOptionCommand
    {
        /// <inheritdoc />
        public SetFileUpdateActionToOptionCommand(IObjectStore objectStore) : base(objectStore) { }

        /// <inheritdoc />
        public IList<DependencyFileInfoContainer<FileUpdateAction>> FileUpdateActionContainers { get; set; }

        /// <inheritdoc />
        public IOptionDescription OptionDescription { get; set; }

        /// <inheritdoc />
        public void Execute(IList<DependencyFileInfoContainer<FileUpdateAction>> fileUpdateActionContainers, IOptionDescription optionDescription)
        {
            // Assigning both properties first means DoExecute sees the arguments of this call and
            // not values from an earlier one.
            FileUpdateActionContainers = fileUpdateActionContainers;
            OptionDescription = optionDescription;
            Execute();
        }

        /// <inheritdoc />
        public override string CommandName => "BelneVel.SetFileUpdateActionToOptionCommand";

        /// <inheritdoc cref="CommandBase.DoExecute" />
        protected override void DoExecute()
        {
            // The third argument is null, and the containers and option are not checked here
            // before being forwarded.
            FileUpdateActionAccessor.SetFileUpdateActions(FileUpdateActionContainers, OptionDescription, null);
        }
    }
}
