namespace BelneVel.Common.OptionPackage.Commands
{
    using Syritia.ObjectStore;
    using JetBrains.Annotations;
    using Common.OptionPackage.Contracts;
    using Contracts;

    /// <summary>
    /// Clears the dependencies in the device info.
    /// </summary>
    public class ClearAllDependenciesCommand : CommandBase, IClearAllDependenciesCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClearAllDependenciesCommand"/> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        public ClearAllDependenciesCommand([NotNull]IObjectStore objectStore)
            : base(objectStore)
        {
        }
        /// <summary>
        /// Gets or sets the option store.
        /// </summary>
        public IOptionPackageStore OptionPackageStore { get; set; }

        /// <inheritdoc />
        public override string CommandName => "ClearAllDependenciesCommand";

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="optionPackageStore">The option store.</param>

        public void Execute(IOptionPackageStore optionPackageStore)
        {
            // The store is kept on the property because the base Execute calls DoExecute with no
            // arguments.
            this.OptionPackageStore = optionPackageStore;
            this.Execute();
        }

        /// <inheritdoc />
        protected override void DoExecute()
        {
            // Removes every dependency of the current option, of any type; each clear is followed
            // by StoreChanged so listeners refresh.
            this.OptionPackageStore.Current.OptionDescription.AllDependencies.Clear();
            this.OptionPackageStore.StoreChanged();
        }
    }
}
