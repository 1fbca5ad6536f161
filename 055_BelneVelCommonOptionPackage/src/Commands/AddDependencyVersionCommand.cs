namespace BelneVel.Common.OptionPackage.Commands
{
    using Syritia.ObjectStore;
    using Atoms.Device;
    using AtomsServices;
    using Common.OptionPackage.Contracts;
    using Contracts;
    using JetBrains.Annotations;

    /// <summary>
    /// Adds a dependency version.
    /// </summary>
    public class AddDependencyVersionCommand : CommandBase, IAddDependencyVersionCommand
    {
        /// <summary>
        /// Filled by DoExecute and returned by Execute once the base Execute has run.
        /// </summary>
        private IDependencyVersion addedDependencyVersion;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddDependencyVersionCommand"/> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        public AddDependencyVersionCommand([NotNull]IObjectStore objectStore)
            : base(objectStore)
        {
        }

        /// <inheritdoc />
        public override string CommandName => "AddDependencyVersionCommand";

        /// <summary>
        /// Gets or sets the dependency files.
        /// </summary>
        public IOptionPackageStore OptionPackageStore { get; set; }

        /// <summary>
        /// Gets or sets the dependency.
        /// </summary>
        public IDependencyDescription Dependency { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the version is supported.
        /// </summary>
        public bool IsSupported { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="optionPackageStore">The option package store.</param>
        /// <param name="dependency">The dependency.</param>
        /// <param name="isSupported">Determines whether given version is supported.</param>
        /// <param name="version">The version.</param>
        /// <returns>The added dependency version.</returns>
        public IDependencyVersion Execute(IOptionPackageStore optionPackageStore, IDependencyDescription dependency, bool isSupported, string version)
        {
            // Inputs are copied to properties because DoExecute reads them from there.
            OptionPackageStore = optionPackageStore;
            Dependency = dependency;
            IsSupported = isSupported;
            Version = version;

            Execute();

            return addedDependencyVersion;
        }

        /// <inheritdoc/>
        protected override void DoExecute()
        {
            // Created with an empty string argument, the same as a new dependency in
            // CreateDependencyCommand.
            addedDependencyVersion = ObjectStore.CreateDomainObject<IDependencyVersion>(string.Empty);

            addedDependencyVersion.Version = Version;
            addedDependencyVersion.IsSupported = IsSupported;

            // Versions are appended with no duplicate check, so the same version text can be added
            // twice.
            Dependency.Versions.Add(addedDependencyVersion);

            // Raised after the version is attached, so listeners see the dependency with its new
            // version.
            OptionPackageStore.StoreChanged();
        }
    }
}
