namespace BelneVel.Common.OptionPackage.Commands
{
    using Syritia.ObjectStore;
    using Atoms.Device;
    using Common.OptionPackage.Contracts;
    using Contracts;
    using JetBrains.Annotations;

    /// <summary>
    /// Removes a dependency.
    /// </summary>
    public class RemoveDependencyCommand : CommandBase, IRemoveDependencyCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveDependencyCommand"/> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        public RemoveDependencyCommand([NotNull]IObjectStore objectStore)
            : base(objectStore)
        {
        }

        /// <inheritdoc />
        public override string CommandName => "RemoveDependencyCommand";

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="optionPackageStore">The option package store.</param>
        /// <param name="dependencyToRemove">The dependency to remove.</param>
        public void Execute(IOptionPackageStore optionPackageStore,
            IDependencyDescription dependencyToRemove)
        {
            // Both values are stored first, because DoExecute reads them from the properties.
            OptionPackageStore = optionPackageStore;
            DependencyToRemove = dependencyToRemove;

            Execute();
        }

        /// <summary>
        /// Gets or sets the dependency to remove.
        /// </summary>
        public IDependencyDescription DependencyToRemove { get; set; } 

        /// <summary>
        /// Gets or sets the dependency files.
        /// </summary>
        public IOptionPackageStore OptionPackageStore { get; set; }

        /// <inheritdoc/>
        protected override void DoExecute()
        {
            // A dependency that is not in the list is passed straight to Remove; StoreChanged
            // still runs either way.
            OptionPackageStore.Current.OptionDescription.AllDependencies.Remove(DependencyToRemove);
            OptionPackageStore.StoreChanged();
        }
    }
}
