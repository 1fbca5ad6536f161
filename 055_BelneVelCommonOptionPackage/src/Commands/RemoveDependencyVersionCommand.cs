/*
 * Runs the removal of a dependency version as a CommandBase command. Execute stores the store, the
 * dependency description and the version in public properties, then calls the inherited Execute,
 * whose work happens in DoExecute. DoExecute removes the version from the Versions list and calls
 * StoreChanged.
 */
namespace BelneVel.Common.OptionPackage.Commands
{
    using System.Diagnostics.CodeAnalysis;
    using Syritia.ObjectStore;
    using BelneVel.Atoms.Device;
    using BelneVel.Common.OptionPackage.Contracts;
    using BelneVel.Common.OptionPackage.Properties;
    using BelneVel.AtomsServices.Interfaces.PlatformDependency;
    using BelneVel.Common.OptionPackage.Commands.Contracts;
    using System.Windows;

    /// <summary>
    /// Command for removing an existing <see cref="IDependencyVersion"/> from an <see cref="IDependencyDescription"/>
    /// </summary>
    public class RemoveDependencyVersionCommand : CommandBase, IRemoveDependencyVersionCommand
    {
        public RemoveDependencyVersionCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        public override string CommandName
        {
            get { return "RemoveDependencyVersionCommand"; }
        }

        public IDependencyVersion DependencyVersionToRemove { get; set; }

        public IDependencyDescription Dependency { get; set; }

        public IOptionPackageStore OptionPackageStore { get; set; }

        /// <summary>
        /// The properties are assigned before the inherited Execute runs because DoExecute reads
        /// all of its inputs from them.
        /// </summary>
        public void Execute(IOptionPackageStore optionPackageStore, IDependencyDescription dependency, IDependencyVersion dependencyVersionToRemove)
        {
            this.OptionPackageStore = optionPackageStore;
            this.Dependency = dependency;
            this.DependencyVersionToRemove = dependencyVersionToRemove;
            this.Execute();
        }

        protected override void DoExecute()
        {
            // The removal and the notification both happen inside DoExecute, so they run within
            // whatever the base command wraps around it.
            this.Dependency.Versions.Remove(DependencyVersionToRemove);
            this.OptionPackageStore.StoreChanged();
        }
    }
}
