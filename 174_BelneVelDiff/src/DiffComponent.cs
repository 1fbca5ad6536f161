using System;
using System.Collections;
using BelneVel.CoreUtil.Logging;
using BelneVel.Diff.Commands;
using BelneVel.Diff.Components;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.DataContracts;
using Syritia.Components;
using Syritia.UIFramework;

namespace BelneVel.Diff
{
    /// <summary>
    /// The component of this assembly, loaded by the component framework; commands get their services through it.
    /// It serves the compare service (<see cref="ICompareService"/>) that the compare commands and the project merges
    /// ask the framework for, with the typed comparers of the <c>BelneVel.ObjectDiffService.Configuration</c> section,
    /// and the kinematic machine matcher (<see cref="IKinematicMachineMatcher"/>) the merge contexts pair machines with.
    /// Its command <c>DiffComponent.MachineDataUpdate</c> (<see cref="MachineDataUpdateCommand"/>) is the one the
    /// machine-data analyzers' solutions run.
    /// </summary>
    public class DiffComponent : SyritiaComponent, IServiceProvider
    {
        private Command[] commands;

        /// <summary>The commands the framework finds by name.</summary>
        public override IEnumerable Commands
        {
            get { return this.commands ?? (this.commands = new Command[] { new MachineDataUpdateCommand(this, () => this.GetService<IUIFramework2>()) }); }
        }

        /// <summary>
        /// The services this component offers to the framework: the compare service and the kinematic machine matcher; none else.
        /// </summary>
        object IServiceProvider.GetService(Type service)
        {
            if (service == typeof(ICompareService))
            {
                return CompareService.GetInstance(
                    OutputWindow.GetInstance("BelneVel.Diff"),
                    this.ConfigurationService?.ReadConfiguration("BelneVel.ObjectDiffService.Configuration") as TypedComparerDescription[]);
            }

            if (service == typeof(IKinematicMachineMatcher))
            {
                return new KinematicMachineMatcher();
            }

            return null;
        }
    }
}
