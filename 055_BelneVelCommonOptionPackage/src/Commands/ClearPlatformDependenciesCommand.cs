namespace BelneVel.Common.OptionPackage.Commands
{
    using Syritia.ObjectStore;
    using JetBrains.Annotations;
    using AtomsServices.Commands;
    using Common.OptionPackage.Contracts;
    using Contracts;

    /// <summary>
    /// Clears the platform dependencies in the option description.
    /// </summary>
    public class ClearPlatformDependenciesCommand : CommandBase, IClearPlatformDependenciesCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClearPlatformDependenciesCommand"/> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        public ClearPlatformDependenciesCommand([NotNull]IObjectStore objectStore)
            : base(objectStore)
        {
        }
        /// <summary>
        /// Gets or sets the option store.
        /// </summary>
        public IOptionPackageStore OptionPackageStore { get; set; }

        /// <inheritdoc />
        public override string CommandName => "ClearPlatformDependenciesCommand";

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="optionPackageStore">The option store.</param>

        public void Execute(IOptionPackageStore optionPackageStore)
        {
            // Kept on the property for DoExecute, which the base Execute calls without arguments.
            this.OptionPackageStore = optionPackageStore;
            this.Execute();
        }

        /// <inheritdoc />
        protected override void DoExecute()
        {
            // Passing null detaches the platform dependency from the option description before the
            // list below is emptied.
            new SetPlatformDependencyToOptionCommand(this.ObjectStore)
                .Execute(null, this.OptionPackageStore.Current.OptionDescription);
            // Runs after the option description is updated, so the two never disagree once the
            // command finishes.
            this.OptionPackageStore.Current.PlatformDependencies.Clear();
            this.OptionPackageStore.StoreChanged();
        }
    }
}
