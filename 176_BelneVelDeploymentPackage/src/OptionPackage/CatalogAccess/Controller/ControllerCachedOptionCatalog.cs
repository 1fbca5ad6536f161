namespace BelneVel.DeploymentPackage.OptionPackage.CatalogAccess.Controller
{
	using System;
	using System.Linq;

	using Syritia.ObjectStore;
	using Syritia.ObjectStore.Model;

	using JetBrains.Annotations;

	using BelneVel.Atoms.Device;

	/// <summary>
	/// Contains an .stot file (a variant of Option catalogue)
	/// and other relevant information within a local memory cache.
	/// The catalogue will be loaded when required.
	/// </summary>
	internal class ControllerCachedOptionCatalog : IControllerCachedOptionCatalog, IDisposable
	{
		private readonly IControllerCatalogLoader catalogLoader;
		/// <summary>
		/// Static, so catalog loads from all instances run one at a time.
		/// </summary>
		private static readonly object LoadingLockObject = new object();
		/// <summary>
		/// Null until Catalog is first read.
		/// </summary>
		private ICatalog loadedCatalog;
		private bool isDisposed;

		/// <summary>
		/// Initializes a new instance of the <see cref="ControllerCachedOptionCatalog"/> class. 
		/// </summary>
		/// <param name="catalogLoader">
		/// The object that loads catalogues.
		/// </param>
		/// <param name="packagePath">
		/// The path of the Option-Paket (valid file)
		/// </param>
		/// <exception cref="ArgumentException">
		/// packagePath cannot be null or empty.
		/// </exception>
		public ControllerCachedOptionCatalog(
			[NotNull] IControllerCatalogLoader catalogLoader,
			[NotNull] string packagePath)
		{
			if (string.IsNullOrEmpty(packagePath))
			{
				throw new ArgumentException("packagePath cannot be null or empty.", nameof(packagePath));
			}

			this.catalogLoader = catalogLoader ?? throw new ArgumentNullException(nameof(catalogLoader));
			this.PackagePath = packagePath;
		}

		/// <summary>
		/// Gets the loaded Option-Catalogue
		/// </summary>
		/// <value>
		/// The loaded Option-Catalogue
		/// </value>
		public ICatalog Catalog
		{
			// The first read loads synchronously on the caller's thread, checking again under the
			// lock. Unlike the WorkVisual cache, the solution is not closed afterwards.
			get
			{
				if (!this.IsCatalogLoaded())
				{
					lock (LoadingLockObject)
					{
						if (!this.IsCatalogLoaded())
						{
							var objectStore = this.catalogLoader.LoadCatalogFromPackage(this.PackagePath);
							var optionDescription = objectStore.Solution.WorkingCatalog["Option"] as IOptionDescription;

							if (optionDescription != null)
							{
								// Load the complete transitive hull of dependiences
								var allDependencies = optionDescription.AllDependencies;
							}

							// Assigned last, so other threads see a catalog only after its
							// dependencies have been read.
							this.loadedCatalog = objectStore.Solution.WorkingCatalog;
						}
					}
				}

				return this.loadedCatalog;
			}
		}

		/// <summary>
		/// Determines whether the catalog in this instance is loaded.
		/// </summary>
		/// <returns>
		/// <c>true</c> if the catalog is loaded; otherwise, <c>false</c>. 
		/// </returns>
		private bool IsCatalogLoaded()
		{
			return this.loadedCatalog != null;
		}

		/// <summary>
		/// Gets the Option description.
		/// </summary>
		/// <value>
		/// The Option description.
		/// </value>
		public IOptionDescription OptionDescription
		{
			get
			{
				var optionDescription = this.Catalog["Option"] as IOptionDescription;
				// Reading this loads the catalog. The result is null if it has no option
				// description.
				return optionDescription ?? this.Catalog.OfType<IOptionDescription>().FirstOrDefault();
			}
		}

		/// <summary>
		/// Gets the path of the Option-Package 
		/// </summary>
		/// <value>
		/// The Option-Package path.
		/// </value>
		public string PackagePath { get; }

		/// <summary>
		/// Each instance owns its loader, so disposing the instance disposes the loader. Later
		/// calls do nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (this.isDisposed)
			{
				return;
			}

			lock (LoadingLockObject)
			{
				if (disposing)
				{
					// Dispose managed state (managed objects).
					this.catalogLoader.Dispose();
				}

				this.isDisposed = true;
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
