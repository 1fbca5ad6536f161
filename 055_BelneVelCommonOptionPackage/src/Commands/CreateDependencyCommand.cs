namespace BelneVel.Common.OptionPackage.Commands
{
    using Syritia.ObjectStore;
    using AtomsServices;
    using Atoms.Device;
    using Common.OptionPackage.Contracts;
    using Contracts;
    using BelneVel.Contracts.DeviceInfo;
    using JetBrains.Annotations;

    /// <summary>
    /// Creates a dependency.
    /// </summary>
    public class CreateDependencyCommand : CommandBase, ICreateDependencyCommand
    {
        /// <summary>
        /// Set only by DoExecute; Execute returns it after the base Execute has run.
        /// </summary>
        private IDependencyDescription createdDependency;

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateDependencyCommand"/> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        public CreateDependencyCommand([NotNull]IObjectStore objectStore)
            : base(objectStore)
        {
        }

        /// <summary>
        /// Gets or sets the name of dependency.
        /// </summary>
        public string DependencyName { get; set; }

        /// <summary>
        /// Gets or sets the type of dependency.
        /// </summary>
        public DependencyType DependencyType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this dependency should be ignored in wov option management.
        /// </summary>
        public bool IgnoreDependencyInWoVOptionManagement { get; set; }

        /// <summary>
        /// Gets or sets the dependency files.
        /// </summary>
        public IOptionPackageStore OptionPackageStore { get; set; }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="optionPackageStore">The option package store.</param>
        /// <param name="dependencyName">Name of the dependency.</param>
        /// <param name="dependencyType">Type of the dependency.</param>
        /// <param name="ignoreDependencyInWoVOptionManagement">If true, this dependency should be ignored in wov option management.</param>
        /// <returns>Created dependency.</returns>
        public IDependencyDescription Execute(IOptionPackageStore optionPackageStore, string dependencyName,
            DependencyType dependencyType, bool ignoreDependencyInWoVOptionManagement)
        {
            // All inputs go onto the properties first, because DoExecute reads them from there.
            OptionPackageStore = optionPackageStore;
            DependencyName = dependencyName;
            DependencyType = dependencyType;
            IgnoreDependencyInWoVOptionManagement = ignoreDependencyInWoVOptionManagement;

            Execute();

            // This dependency is not added to any option; the caller must attach it. StoreChanged
            // is not raised here.
            return createdDependency;
        }

        /// <inheritdoc/>
        protected override void DoExecute()
        {
            // Created with an empty string argument, the same way versions are created in
            // AddDependencyVersionCommand.
            var newDependency = ObjectStore.CreateDomainObject<IDependencyDescription>(string.Empty);
            // Stored as the enum's name text, e.g. a value named Option is stored as "Option".
            newDependency.DependencyType = DependencyType.ToString();
            // DependencyName becomes the identifier; no check for duplicates or empty names is
            // made here.
            newDependency.Identifier = DependencyName;
            newDependency.IgnoreDependencyInWoVOptionManagement = IgnoreDependencyInWoVOptionManagement;

            createdDependency = newDependency;
        }

        /// <inheritdoc />
        public override string CommandName => "CreateDependencyCommand";
    }
}
