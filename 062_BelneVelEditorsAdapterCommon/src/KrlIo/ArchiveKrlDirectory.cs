/*
 * Mirrors an archive folder tree as a tree of KRL directories and files, rooted at the folder
 * named "KRC" directly under the file system's root archive folder. The root constructor looks
 * that folder up and calls Init, and each child constructor calls Init again, so the whole subtree
 * is built depth first with entries keyed by name in the base dictionaries. Refresh may only run
 * on the root; it walks the archive tree again and rebinds existing directories and files to the
 * current archive objects without adding or removing entries. The owning file system uses the two
 * OnRootKrcFolder handlers to drop or re-resolve the root's archive folder.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Syritia.Archive;
using BelneVel.Krl2.Io.Base;

namespace BelneVel.EditorsAdapter.Common.KrlIo
{
	/// <summary>
	/// A Krl Directory representing an archive object, should only be used by <see cref="DeviceControllerKrlFileSystem"/>.
	/// </summary>
	internal class ArchiveKrlDirectory : KrlDirectoryBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ArchiveKrlDirectory"/> class.
		/// </summary>
		public ArchiveKrlDirectory(DeviceControllerKrlFileSystem fileSystem)
			: base(fileSystem, null, "KRC:")
		{
			// Kept as the concrete file system type so children can copy it from their parent and
			// the root can reach RootArchiveFolder.
			InternalFileSystem = fileSystem;
			InternalParent = null;

			// Null when the root archive folder has no KRC subfolder; the directory is then left
			// without children.
			ArchiveFolder = GetRootKrcFolder(fileSystem.RootArchiveFolder);

			if (ArchiveFolder != null)
				Init(ArchiveFolder);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ArchiveKrlDirectory"/> class.
		/// </summary>
		public ArchiveKrlDirectory(ArchiveKrlDirectory parent, IArchiveFolder archiveFolder)
			: this(parent, archiveFolder, false)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ArchiveKrlDirectory"/> class.
		/// </summary>
		public ArchiveKrlDirectory(ArchiveKrlDirectory parent, IArchiveFolder archiveFolder, bool suppressInitialization)
			: base(parent.FileSystem, parent, archiveFolder.Name)
		{
			InternalParent = parent;
			InternalFileSystem = InternalParent.InternalFileSystem;

			ArchiveFolder = archiveFolder;

			// Passing true leaves the new directory without any child directories or files.
			if (suppressInitialization == false)
				Init(ArchiveFolder);
		}
		
		/// <summary>
		/// Gets the archive folder.
		/// </summary>
		public IArchiveFolder ArchiveFolder { get; private set; }

		internal ArchiveKrlDirectory InternalParent { get; }

		internal DeviceControllerKrlFileSystem InternalFileSystem { get; }

		/// <summary>
		/// Returns the first direct subfolder whose name equals "KRC" in any letter case (for
		/// example "krc"), or null when there is none.
		/// </summary>
		public static IArchiveFolder GetRootKrcFolder(IArchiveFolder rootArchiveFolder)
		{
			return rootArchiveFolder.Folders.FirstOrDefault(f => "KRC".Equals(f.Name, StringComparison.InvariantCultureIgnoreCase));
		}

		/// <summary>
		/// True only for a folder named KRC in any case whose parent's FullName equals the root
		/// folder's FullName exactly; files, parentless folders and KRC folders deeper in the tree
		/// give false.
		/// </summary>
		public static bool IsRootKrcFolder(IArchiveObject archiveFolder, IArchiveFolder rootArchiveFolder)
		{
			var folder = archiveFolder as IArchiveFolder;
			if (folder == null)
				return false;

			if (!"KRC".Equals(archiveFolder.Name, StringComparison.InvariantCultureIgnoreCase))
				return false;

			var parentFolder =folder.Parent;
			if (parentFolder == null)
				return false;

			return parentFolder.FullName.Equals(rootArchiveFolder.FullName);
		}

		public void Refresh()
		{
			// Only the root resolves its archive folder from the file system; children are
			// refreshed through the private overload as the recursion reaches them.
			if (InternalParent != null)
				throw new InvalidOperationException("Refresh could be only called on root.");

			var krcFolder = GetRootKrcFolder(InternalFileSystem.RootArchiveFolder);

			// When the KRC folder is gone nothing changes, and the directory keeps its previous
			// archive folder.
			if (krcFolder != null)
				Refresh(krcFolder);
		}

		/// <summary>
		/// <see cref="DeviceControllerKrlFileSystem"/>
		/// </summary>
		internal void OnRootKrcFolderDeleted()
		{
			ArchiveFolder = null;
		}

		/// <summary>
		/// <see cref="DeviceControllerKrlFileSystem"/>
		/// </summary>
		internal void OnRootKrcFolderCreated()
		{
			ArchiveFolder = GetRootKrcFolder(InternalFileSystem.RootArchiveFolder);
		}

		/// <summary>
		/// Subfolders are added before files, each under the Name it takes from its archive object.
		/// </summary>
		private void Init(IArchiveFolder archiveFolder)
		{
			foreach (IArchiveFolder folder in archiveFolder.Folders)
			{
				var krlDirectory = new ArchiveKrlDirectory(this, folder);

				DirectoriesDictionary.Add(krlDirectory.Name, krlDirectory);
			}

			foreach (IArchiveFile file in archiveFolder.Files)
			{
				var krlFile = new ArchiveKrlFile(this, file);

				FilesDictionary.Add(krlFile.Name, krlFile);
			}
		}

		/// <summary>
		/// Only names already in the dictionaries are updated: subfolders or files added to the
		/// archive since construction get no entry, and entries whose archive object has vanished
		/// keep their old reference.
		/// </summary>
		private void Refresh(IArchiveFolder archiveFolder)
		{
			ArchiveFolder = archiveFolder;

			foreach (IArchiveFolder archiveSubFolder in archiveFolder.Folders)
			{
				KrlDirectoryBase existingSubkrlDirectory;
				if (DirectoriesDictionary.TryGetValue(archiveSubFolder.Name, out existingSubkrlDirectory))
				{
					var arccSubkrlDirectory = existingSubkrlDirectory as ArchiveKrlDirectory;
					Debug.Assert(arccSubkrlDirectory != null);

					// The assert flags a non-archive directory under the same name in debug
					// builds; the null-conditional call simply skips it otherwise.
					arccSubkrlDirectory?.Refresh(archiveSubFolder);
				}
			}

			foreach (IArchiveFile file in archiveFolder.Files)
			{
				KrlFileBase existingKrlFile;
				if (FilesDictionary.TryGetValue(file.Name, out existingKrlFile))
				{
					var archiveKrlFile = existingKrlFile as ArchiveKrlFile;
					Debug.Assert(archiveKrlFile != null);

					if (archiveKrlFile != null)
						archiveKrlFile.ArchiveFile = file;
				}
			}
		}
	}
}
