using System;
using Syritia.Components;
using Syritia.ObjectStore;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Diff.Components;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.DataContracts;
using BelneVel.Diff.Extensions;
using BelneVel.Diff.Properties;
using CompareOptions = BelneVel.Diff.DataContracts.CompareOptions;

namespace BelneVel.Diff.Commands
{
    /// <summary>
    /// "Machine Data Update" (<c>DiffComponent.MachineDataUpdate</c>): brings the machine data of a motion unit of the
    /// project up to another unit with the same axes, e.g. the catalog variant that a machine-data analyzer's solution
    /// has created. Parameters: the unit to update, then the unit whose data it takes (the state check accepts the
    /// pair in either order). The two are compared as one kinematic machine between two controllers, every
    /// difference takes the second unit's side, and the merge writes it into the first unit in one transaction; the
    /// unit keeps its own name. Without two units (the cell configuration's menu item on a selection) it is disabled.
    /// </summary>
    public class MachineDataUpdateCommand : Command
    {
        /// <summary>The transaction the update is written in.</summary>
        public const string TransactionName = "MachineDataUpdate";

        private readonly IServiceProvider serviceProvider;

        public MachineDataUpdateCommand(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider ?? throw new ArgumentNullException(nameof(serviceProvider));
            OriginalName = "DiffComponent.MachineDataUpdate";
        }

        /// <summary>
        /// Enabled for two different units with the same number of axes, so that their axes pair one to one; disabled
        /// for anything else.
        /// </summary>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            var pair = CompareKinematicMachineCommand.GetParameter(parameters);
            if (pair == null || ReferenceEquals(pair.Left, pair.Right))
            {
                return CommandStates.Disabled;
            }

            return CompareKinematicMachineCommand.CanExecuteDragAndDropKinematicMachine(pair);
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            if (GetCommandState(context, parameters) != CommandStates.Enabled)
            {
                throw new ArgumentException(Resources.MachineDataUpdate + ": two motion units with the same axes are required.", nameof(parameters));
            }

            var pair = CompareKinematicMachineCommand.GetParameter(parameters);
            IKinematicMachine target = pair.Left;
            IKinematicMachine source = pair.Right;
            var compareService = (ICompareService)this.serviceProvider.GetService(typeof(ICompareService));
            var objectStore = target.GetService<IObjectStore>();

            var compareOptions = new CompareOptions(
                new ProgressReporterForwarder(),
                AccessRightsHandling.ignoreAccessRightsOnComparison,
                objectStore.GetService<IAccessRightsManager>(),
                CompareScope.KinematicMachineMerge);
            using (var comparison = compareService.Compare(target, source, compareOptions))
            {
                // The second unit's side everywhere, but the unit stays the one the project knows by its names.
                comparison.ApplyIsActualObjectSelectedOnChildren(false, r => !IsIdentity(r, target));
                // The target's controller above it, kept as it is: the merge goes into the unit below.
                comparison.AddParent(target.Controller, source.Controller, target.Controller?.DisplayName).IsActualObjectSelected = true;

                var mergeOptions = new MergeOptions(objectStore) { TransactionName = TransactionName, DeviceController = target.Controller };
                using (var result = compareService.Merge(comparison.ParentResult, mergeOptions))
                {
                    if (!result.Succeeded || !result.ChildrenSucceeded)
                    {
                        throw new MergeException(Resources.MachineDataUpdate + ": " + target.DisplayName, result);
                    }
                }
            }
        }

        /// <summary>The name and display name of the unit itself.</summary>
        private static bool IsIdentity(IComparisonResult result, IKinematicMachine target)
        {
            return ReferenceEquals(result.ParentResult?.ActualObject, target) && (result.Name == "Name" || result.Name == "DisplayName");
        }
    }
}
