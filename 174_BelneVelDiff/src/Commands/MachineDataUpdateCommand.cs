using System;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.MadaConfiguration;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.AFApplicationCore;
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
    /// unit keeps its own name. With one unit (given, or the single selected object of the menu items that run it
    /// without parameters, e.g. the cell configuration's) the second is that unit's catalog variant for its controller,
    /// looked up through the machines catalog service as <see cref="CompareKinematicMachineCommand"/> does; a unit
    /// without a controller or whose machine its catalog does not hold disables the command.
    /// </summary>
    public class MachineDataUpdateCommand : Command
    {
        /// <summary>The transaction the update is written in.</summary>
        public const string TransactionName = "MachineDataUpdate";

        private readonly IServiceProvider serviceProvider;
        private readonly Func<IUIFramework2> uiFramework;

        /// <param name="serviceProvider">Gives the compare service.</param>
        /// <param name="uiFramework">Gives the user interface whose selection a call without parameters takes.</param>
        public MachineDataUpdateCommand(IServiceProvider serviceProvider, Func<IUIFramework2> uiFramework)
        {
            this.serviceProvider = serviceProvider ?? throw new ArgumentNullException(nameof(serviceProvider));
            this.uiFramework = uiFramework ?? throw new ArgumentNullException(nameof(uiFramework));
            OriginalName = "DiffComponent.MachineDataUpdate";
        }

        /// <summary>
        /// Enabled for one unit with a controller whose machine its catalog holds, and for two different units with the
        /// same number of axes, so that their axes pair one to one; disabled for anything else.
        /// </summary>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            var unit = GetSingleUnit(parameters);
            if (unit != null)
            {
                return unit.Controller != null && unit.GetMachineReference() != null ? CommandStates.Enabled : CommandStates.Disabled;
            }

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
                throw new ArgumentException(Resources.MachineDataUpdate + ": a motion unit of a catalog, or two motion units with the same axes, are required.", nameof(parameters));
            }

            var unit = GetSingleUnit(parameters);
            if (unit != null)
            {
                var variant = GetCatalogVariant(unit);
                if (variant == null || variant.KinematicNodes.Count != unit.KinematicNodes.Count)
                {
                    throw new ArgumentException(Resources.MachineDataUpdate + ": the catalog holds no variant of " + unit.DisplayName + " with its axes for its controller.", nameof(parameters));
                }

                Update(unit, variant);
                return;
            }

            var pair = CompareKinematicMachineCommand.GetParameter(parameters);
            Update(pair.Left, pair.Right);
        }

        /// <summary>Writes the data of <paramref name="source"/> into <paramref name="target"/>.</summary>
        private void Update(IKinematicMachine target, IKinematicMachine source)
        {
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

        /// <summary>
        /// The one unit the command is called for: the only parameter, or without parameters the single selected
        /// object of the user interface; null for anything else.
        /// </summary>
        private IKinematicMachine GetSingleUnit(object[] parameters)
        {
            if (parameters == null || parameters.Length == 0)
            {
                return this.uiFramework()?.GetSingleSelectedObject() as IKinematicMachine;
            }

            return parameters.Length == 1 ? parameters[0] as IKinematicMachine : null;
        }

        /// <summary>
        /// The variant of the unit's catalog machine for the unit's controller (generation, firmware, version, supply
        /// voltage), made in the unit's object store; null if the catalog has none. A machine of an object store catalog
        /// is that catalog's own element, so it is copied, and the merge never moves objects out of the (read-only)
        /// catalog.
        /// </summary>
        private static IKinematicMachine GetCatalogVariant(IKinematicMachine unit)
        {
            var controller = unit.Controller;
            var objectStore = unit.GetService<IObjectStore>();
            var variant = unit.GetMachineReference()?.GetVariant(controller.GetControllerGenerationType(), controller.GetControllerFirmwareType(), controller.FirmwareVersion, controller.GetVoltage(), KinematicMachineSelectionMode.Default);
            var machine = variant?.CreateKinematicMachine(objectStore);
            return (machine as IComposite)?.Root is ICatalog ? (IKinematicMachine)objectStore.DomainObjectManager.Copy(machine) : machine;
        }

        /// <summary>The name and display name of the unit itself, and its link to the catalog it was taken from.</summary>
        private static bool IsIdentity(IComparisonResult result, IKinematicMachine target)
        {
            return ReferenceEquals(result.ParentResult?.ActualObject, target)
                   && (result.Name == "Name" || result.Name == "DisplayName" || result.Name == Extensions.DomainObjectExtensions.OriginalCatalogPathName);
        }
    }
}
