namespace BelneVel.CatalogGeneratorConsole.Implementation
{
    using System;
    using System.IO;

    using JetBrains.Annotations;

    using BelneVel.CatalogGeneratorConsole.Configuration;
    using BelneVel.CatalogGeneratorConsole.Interfaces;
    using BelneVel.CoreUtil.ExceptionHandling;
    using BelneVel.MadaConfiguration.CatalogGeneration;

    using CatalogType = BelneVel.MadaConfiguration.CatalogGeneration.CatalogType;

    /// <summary>
    /// Class that implements the update existing catalog logic.
    /// </summary>
    /// <seealso cref="System.IDisposable" />
    /// <seealso cref="BelneVel.CatalogGeneratorConsole.Interfaces.IUpdateExistingCatalogLogic" />
    public class UpdateExistingCatalogLogic : Interfaces.IUpdateExistingCatalogLogic, IDisposable
    {
        /// <summary>
        /// Indicates whether this instance has already been disposed or not..
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateExistingCatalogLogic"/> class.
        /// </summary>
        /// <param name="actionFactory">The action factory.</param>
        /// <param name="configuration">The configuration.</param>
        /// <exception cref="ArgumentNullException">value</exception>
        public UpdateExistingCatalogLogic([NotNull] IBuildActionFactory actionFactory, [NotNull] CatalogGeneratorConfiguration configuration)
        {
            // Both arguments are checked before anything is stored, so a constructed instance
            // never has a null factory or configuration.
            if (actionFactory == null)
            {
                throw new ArgumentNullException("actionFactory");
            }

            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }

            this.ActionFactory = actionFactory;
            this.Configuration = configuration;
        }

        /// <summary>
        /// Gets the action factory.
        /// </summary>
        /// <value>
        /// The action factory.
        /// </value>
        internal IBuildActionFactory ActionFactory { get; private set; }

        /// <summary>
        /// Gets the configuration.
        /// </summary>
        /// <value>
        /// The configuration.
        /// </value>
        internal CatalogGeneratorConfiguration Configuration { get; private set; }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) runs before SuppressFinalize, so the managed cleanup has finished
            // before finalization is switched off.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Updates the existing catalog.
        /// </summary>
        public void UpdateExistingCatalog()
        {
            // The configuration is checked before any action is created, so an unsupported catalog
            // type or a missing catalog file stops the update before any action runs.
            VerifyConfiguration(this.Configuration);
            var actions = this.ActionFactory.CreateActions(this.Configuration);

            // Actions run one after another in the order the factory returns them; an exception
            // from one action stops the remaining ones.
            foreach (IBuildAction buildAction in actions)
            {
                buildAction.Run();
            }
        }

        /// <summary>
        /// Verifies the configuration.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <exception cref="ArgumentNullException">configuration</exception>
        /// <exception cref="NotSupportedException">Updating catalogs other than controller catalogs is not supported.</exception>
        /// <exception cref="FileNotFoundException">Catalog file not found</exception>
        internal static void VerifyConfiguration([NotNull] CatalogGeneratorConfiguration configuration)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }

            // Only controller catalogs pass this check; every other catalog type fails before the
            // file system is touched.
            if (configuration.CatalogType != CatalogType.Controller)
            {
                throw new NotSupportedException("Updating catalogs other than controller catalogs is not supported.");
            }

            // FileInfo.Exists returns false instead of throwing for a missing file, so the
            // exception below carries the full path of the catalog it looked for.
            var fileInfo = new FileInfo(configuration.ExistingCatalogPath);
            if (!fileInfo.Exists)
            {
                throw new FileNotFoundException("Catalog file not found", fileInfo.FullName);
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        ///     <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged
        ///     resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Configuration is cleared only on the first Dispose call made through Dispose(); a
            // later UpdateExistingCatalog would then hand null to VerifyConfiguration.
            if (!disposed)
            {
                if (disposing)
                {
                    this.Configuration = null;
                }
            }

            // The flag is set even on the finalizer path, so a second Dispose call does nothing.
            this.disposed = true;
        }
    }
}
