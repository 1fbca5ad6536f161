using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.RuntimeTools.KinematicTools.Import
{
	/// <summary>
	/// Imports the working catalog of another catalog file into the working catalog of the open
	/// solution, keeping its folders (folders of the same name are merged, items whose name is
	/// already in the target folder are left out), with the optional cleanups of the advanced
	/// import: kinematics out of their folders, the source icons restored, new coupling group ids.
	/// </summary>
	public class AdvancedImportManager
	{
		private readonly IObjectStore targetStore;
		private readonly ICatalog sourceCatalog;
		private readonly List<KeyValuePair<IDomainObject, IDomainObject>> imported = new List<KeyValuePair<IDomainObject, IDomainObject>>();
		private readonly List<IFolder> createdFolders = new List<IFolder>();
		private ICatalog targetCatalog;
		private bool loaded;

		public AdvancedImportManager(IObjectStore targetStore, ICatalog sourceCatalog)
		{
			this.targetStore = targetStore ?? throw new ArgumentNullException(nameof(targetStore));
			this.sourceCatalog = sourceCatalog;
		}

		/// <summary>The imported copies, in import order.</summary>
		public IEnumerable<IDomainObject> ImportedObjects => this.imported.Select(p => p.Value);

		/// <summary>
		/// Checks that both catalogs are there and that the source has something to import.
		/// </summary>
		/// <exception cref="InvalidOperationException">A catalog is missing or the source catalog is empty.</exception>
		public void CheckAndLoadCatalogs()
		{
			if (this.sourceCatalog == null)
			{
				throw new InvalidOperationException("The catalog file has no working catalog.");
			}

			this.targetCatalog = this.targetStore.Solution?.WorkingCatalog;
			if (this.targetCatalog == null)
			{
				throw new InvalidOperationException("No catalog is open to import into.");
			}

			if (!this.sourceCatalog.Children.Any())
			{
				throw new InvalidOperationException("The catalog file holds no items.");
			}

			this.loaded = true;
		}

		/// <summary>
		/// Copies the source catalog's items into the target catalog, folder by folder.
		/// </summary>
		public void PerformImport()
		{
			if (!this.loaded)
			{
				this.CheckAndLoadCatalogs();
			}

			this.Import(this.sourceCatalog, this.targetCatalog);
		}

		/// <summary>
		/// Moves each imported kinematic from its folder to the catalog root and removes the folders
		/// the import created that are empty then.
		/// </summary>
		public void RemoveParentFoldersFromKinematics()
		{
			foreach (var kinematic in this.ImportedObjects.OfType<IKinematicMachine>().Cast<IObject>().ToList())
			{
				IComposite parent = kinematic.Parent;
				if (parent == null || parent == this.targetCatalog || this.targetCatalog.Contains(kinematic.Name))
				{
					continue;
				}

				parent.Remove(kinematic);
				this.targetCatalog.Add(kinematic);
			}

			foreach (IFolder folder in Enumerable.Reverse(this.createdFolders))
			{
				if (!folder.HasChildren() && folder.Parent != null)
				{
					folder.Parent.Remove(folder);
				}
			}
		}

		/// <summary>
		/// Gives each imported item without an image the image of its source item.
		/// </summary>
		public void PostLoadIcons()
		{
			foreach (var pair in this.imported)
			{
				var source = pair.Key as IDomainModule;
				var copy = pair.Value as IDomainModule;
				if (source?.Image != null && copy != null && copy.Image == null)
				{
					copy.Image = source.Image;
				}
			}
		}

		/// <summary>
		/// Gives the coupled axes of each imported kinematic new coupling group ids (one new id per
		/// group of the source), so they are not coupled with axes of kinematics already in the catalog.
		/// </summary>
		public void SetCouplingGroupIdToGenerate()
		{
			foreach (IKinematicMachine kinematic in this.ImportedObjects.OfType<IKinematicMachine>())
			{
				var newIds = new Dictionary<string, string>();
				foreach (IKinematicNode node in kinematic.KinematicNodes)
				{
					string groupId = node.CouplingGroupId;
					if (string.IsNullOrEmpty(groupId))
					{
						continue;
					}

					string newId;
					if (!newIds.TryGetValue(groupId, out newId))
					{
						newId = Guid.NewGuid().ToString();
						newIds.Add(groupId, newId);
					}

					node.CouplingGroupId = newId;
				}
			}
		}

		private void Import(IFolder source, IFolder target)
		{
			foreach (IObject child in source.Children.ToList())
			{
				var folder = child as IFolder;
				if (folder != null)
				{
					var targetFolder = target.Children.OfType<IFolder>().FirstOrDefault(f => string.Equals(f.DisplayName, folder.DisplayName, StringComparison.Ordinal));
					if (targetFolder == null)
					{
						targetFolder = target.AddFolder(folder.DisplayName);
						this.createdFolders.Add(targetFolder);
					}

					this.Import(folder, targetFolder);
					continue;
				}

				// A domain catalog's folders are domain objects of their own: merged the same way.
				var catalogFolder = child as IDomainCatalogFolder;
				var targetFolders = (target as IDomainCatalog)?.SubFolders;
				if (catalogFolder != null && targetFolders != null)
				{
					this.Import(catalogFolder, targetFolders);
					continue;
				}

				var domainObject = child as IDomainObject;
				if (domainObject == null || target.Contains(child.Name))
				{
					continue;
				}

				var copy = this.targetStore.DomainObjectManager.Copy(domainObject);
				target.Add((IObject)copy);
				this.imported.Add(new KeyValuePair<IDomainObject, IDomainObject>(domainObject, copy));
			}
		}

		private void Import(IDomainCatalogFolder source, IDomainObjectList<IDomainCatalogFolder> targetFolders)
		{
			var targetFolder = targetFolders.FirstOrDefault(f => string.Equals(f.DisplayName, source.DisplayName, StringComparison.Ordinal));
			if (targetFolder == null)
			{
				targetFolder = targetFolders.AddNew(source.DisplayName);
			}

			foreach (var subFolder in source.SubFolders.ToList())
			{
				this.Import(subFolder, targetFolder.SubFolders);
			}

			foreach (var item in source.Contents.ToList())
			{
				if (targetFolder.Contents.Any(o => ((IObject)o).Name == ((IObject)item).Name))
				{
					continue;
				}

				var copy = this.targetStore.DomainObjectManager.Copy(item);
				targetFolder.Contents.Add(copy);
				this.imported.Add(new KeyValuePair<IDomainObject, IDomainObject>(item, copy));
			}
		}
	}
}
