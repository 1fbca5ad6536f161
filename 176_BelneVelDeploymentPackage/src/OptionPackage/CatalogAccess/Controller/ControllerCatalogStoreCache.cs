namespace BelneVel.DeploymentPackage.OptionPackage.CatalogAccess.Controller
{
	using System;
	using System.Collections.Generic;

	using Syritia.ObjectStore;

	using JetBrains.Annotations;

	using BelneVel.CoreUtil.IO;

	/// <summary>
	/// A cache for storing a list of created catalogues.
	/// </summary>
	public class ControllerCatalogStoreCache : IControllerCatalogStoreCache, IDisposable
	{
		public static readonly object TempFolderPrefix = "Catalogs_";
		[NotNull]
		private readonly IObjectStoreManager objectStoreManager;
		[NotNull]
		private readonly IFileSystemAccess fileSystemAccess;
		private bool isDisposed;

		/// <summary>
		/// Owns every entry it creates and disposes them together.
		/// </summary>
		private readonly List<ControllerCachedOptionCatalog> cachedOptionCatalogs = new List<ControllerCachedOptionCatalog>(8);

		private readonly object lockObject = new object();

		/// <summary>
		/// Initializes a new instance of the <see cref="ControllerCatalogStoreCache"/> class. 
		/// </summary>
		/// <param name="objectStoreManager">
		/// The Syritia object store manager.
		/// </param>
		/// <param name="fileSystemAccess">
		/// The file system access abstraction.
		/// </param>
		public ControllerCatalogStoreCache([NotNull] IObjectStoreManager objectStoreManager, [NotNull] IFileSystemAccess fileSystemAccess)
		{
			this.objectStoreManager = objectStoreManager ?? throw new ArgumentNullException(nameof(objectStoreManager));
			this.fileSystemAccess = fileSystemAccess ?? throw new ArgumentNullException(nameof(fileSystemAccess));
		}

		/// <summary>
		/// Gets the <see cref="IControllerCachedOptionCatalog"/> that will have the file at the specified <paramref name="optionPackagePath"/> loaded.
		/// </summary>
		[NotNull]
		public IControllerCachedOptionCatalog LoadCatalog([NotNull] string optionPackagePath)
		{
			if (string.IsNullOrEmpty(optionPackagePath))
			{
				throw new ArgumentException("optionPackagePath cannot be null or empty.", nameof(optionPackagePath));
			}

			lock (this.lockObject)
			{
				// Checked under the lock so no entry is added after Dispose has run.
				if (this.isDisposed)
				{
					throw new ObjectDisposedException("ControllerCatalogStoreCache");
				}

				var newCachedCatalog =
					new ControllerCachedOptionCatalog(
						new ControllerOptionCatalogLoader(this.objectStoreManager, this.fileSystemAccess),
						optionPackagePath);

				this.cachedOptionCatalogs.Add(newCachedCatalog);
				return newCachedCatalog;
			}
		}

		/// <summary>
		/// Disposes every entry along with its loader. Any LoadCatalog call after this throws
		/// ObjectDisposedException.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!this.isDisposed)
			{
				lock (this.lockObject)
				{
					if (disposing)
					{
						// Dispose managed state (managed objects).
						this.cachedOptionCatalogs.ForEach(x => x.Dispose());
					}

					this.isDisposed = true;
				}
			}
		}

		public void Dispose()
		{
			// Do not change this code. Put cleanup code in Dispose(bool disposing) above.
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
