/*
 * Holds a folder's children in memory and resolves paths through them by name, ignoring case.
 * Objects can be fetched detached (GetFile, GetFolder) or created attached (CreateFile,
 * CreateFolder). Attaching walks up the parent chain, so folders that were fetched but never added
 * join the tree together with their child. Each attach or detach marks the archive changed and
 * raises its events. The folder also copies itself to archives or disk, imports disk trees,
 * filters by wildcard and sums statistics.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Syritia.Archive;

namespace Syritia.Internal.Archive
{
	internal class ArchiveFolder : ArchiveObject, IArchiveFolder
	{
		/// <summary>
		/// The children are kept in insertion order. Attach keeps names unique, ignoring case.
		/// </summary>
		private readonly List<ArchiveObject> children = new List<ArchiveObject>();

		internal ArchiveFolder(ProjectArchive archive, ArchiveFolder parent, string name)
			: base(archive, parent, name)
		{
			this.Attributes = FileAttributes.Directory;
		}

		/// <summary>
		/// Each read builds a new snapshot list, so editing it does not change the folder.
		/// </summary>
		public IList<IArchiveFile> Files => this.children.OfType<IArchiveFile>().ToList();

		public IList<IArchiveFolder> Folders => this.children.OfType<IArchiveFolder>().ToList();

		public bool FileExists(string path) => this.Find(path) is ArchiveFile;

		public bool FolderExists(string path) => this.Find(path) is ArchiveFolder;

		/// <summary>The file at <paramref name="path"/>; when none exists, a file object that <see cref="IArchiveObject.Create"/> adds.</summary>
		public IArchiveFile GetFile(string path)
		{
			// A path that names a folder, not a file, also gets a new detached file object.
			// Attaching that file later replaces the folder of the same name.
			return this.Find(path) as ArchiveFile ?? this.NewObject(path, (folder, name) => new ArchiveFile(this.ArchiveImpl, folder, name), false);
		}

		public IArchiveFolder GetFolder(string path)
		{
			return this.Find(path) as ArchiveFolder ?? this.NewObject(path, (folder, name) => new ArchiveFolder(this.ArchiveImpl, folder, name), false);
		}

		/// <summary>Removes every file and folder in this folder.</summary>
		public void Clear()
		{
			// The loop works on a copy, so children that leave the list during Remove do not
			// disturb it.
			foreach (var child in this.children.ToList())
			{
				child.Remove();
			}
		}

		public IArchiveFolder[] GetFolders(string filter) => this.children.OfType<ArchiveFolder>().Where(f => Matches(f.Name, filter)).ToArray<IArchiveFolder>();

		public IArchiveFile[] GetFiles(string filter) => this.children.OfType<ArchiveFile>().Where(f => Matches(f.Name, filter)).ToArray<IArchiveFile>();

		public IArchiveFile CreateFile(string path)
		{
			return this.Find(path) as ArchiveFile ?? this.NewObject(path, (folder, name) => new ArchiveFile(this.ArchiveImpl, folder, name), true);
		}

		public IArchiveFolder CreateFolder(string path)
		{
			return this.Find(path) as ArchiveFolder ?? this.NewObject(path, (folder, name) => new ArchiveFolder(this.ArchiveImpl, folder, name), true);
		}

		public void Copy(IArchiveFolder destination, bool overwrite)
		{
			// Files are copied before subfolders. With overwrite false, the first file that
			// already exists throws, and the copy stops partway.
			destination.Create();
			foreach (var file in this.Files)
			{
				file.Copy(destination.GetFile(file.Name), overwrite);
			}

			foreach (var folder in this.Folders)
			{
				folder.Copy(destination.GetFolder(folder.Name), overwrite);
			}
		}

		public void Copy(DirectoryInfo dir, bool readOnly, bool overwrite)
		{
			// Each subfolder gets a directory of its own name under dir, and the copy recurses
			// into it.
			dir.Create();
			foreach (var file in this.Files)
			{
				file.Copy(dir, readOnly, overwrite);
			}

			foreach (var folder in this.Folders)
			{
				folder.Copy(new DirectoryInfo(Path.Combine(dir.FullName, folder.Name)), readOnly, overwrite);
			}
		}

		/// <summary>
		/// The tree is mirrored recursively. A folder of the same name that already exists is
		/// reused and gets the files merged into it, and files of the same name are replaced.
		/// </summary>
		public IArchiveFolder Add(DirectoryInfo dir)
		{
			var folder = this.CreateFolder(dir.Name);
			foreach (var file in dir.GetFiles())
			{
				folder.Add(file);
			}

			foreach (var sub in dir.GetDirectories())
			{
				folder.Add(sub);
			}

			return folder;
		}

		public IArchiveFile Add(FileInfo file)
		{
			var archiveFile = (ArchiveFile)this.CreateFile(file.Name);
			// The bytes are read from disk after the file is attached. For a new file, the created
			// event therefore comes before the content is there, and the file-changed event
			// follows it.
			archiveFile.Data = File.ReadAllBytes(file.FullName);
			this.ArchiveImpl.MarkChanged();
			this.ArchiveImpl.OnFileChanged(archiveFile);
			return archiveFile;
		}

		public override ArchiveStatistic Statistic()
		{
			var files = 0;
			var folders = 0;
			long size = 0;
			foreach (var child in this.children)
			{
				var statistic = child.Statistic();
				files += statistic.FileCount;
				// Each child folder counts itself plus the folders inside it. For example, a.txt
				// (10 bytes) beside sub/b.txt (5 bytes) gives 2 files, 1 folder and 15 bytes.
				folders += statistic.FolderCount + (child is ArchiveFolder ? 1 : 0);
				size += statistic.Size;
			}

			return new ArchiveStatistic(files, folders, size);
		}

		internal IEnumerable<ArchiveObject> Children => this.children;

		internal bool Contains(ArchiveObject child) => this.children.Contains(child);

		internal void Attach(ArchiveObject child)
		{
			// Attaching an object that is already a child is a no-op, with no writable check and
			// no event.
			if (this.children.Contains(child))
			{
				return;
			}

			this.ArchiveImpl.CheckWritable();
			// The ancestors are attached first, so a folder that was created detached on the way
			// down joins the tree before its child.
			this.ParentFolder?.Attach(this);
			// A child of the same name, ignoring case, is dropped so that the new object replaces
			// it, whether it was a file or a folder.
			this.children.RemoveAll(c => string.Equals(c.Name, child.Name, StringComparison.OrdinalIgnoreCase));
			this.children.Add(child);
			this.ArchiveImpl.MarkChanged();
			// The created event is suppressed while the archive is loading or clearing.
			this.ArchiveImpl.OnCreated(child);
		}

		internal void Detach(ArchiveObject child)
		{
			// Removed and changed are reported only when the object really was a child.
			if (this.children.Remove(child))
			{
				this.ArchiveImpl.MarkChanged();
				this.ArchiveImpl.OnRemoved(child);
			}
		}

		internal ArchiveObject Find(string path)
		{
			// Each name steps one level down. A name that is missing, or that falls under a file,
			// gives null. For example, "a\\b.txt" on a folder that holds a file "a" returns null.
			ArchiveObject current = this;
			foreach (var part in this.Names(path))
			{
				current = (current as ArchiveFolder)?.children.FirstOrDefault(c => string.Equals(c.Name, part, StringComparison.OrdinalIgnoreCase));
				if (current == null)
				{
					return null;
				}
			}

			return current;
		}

		/// <summary>
		/// The path must give at least one name. All names except the last become folders, which
		/// are reused when they exist and created otherwise, and they are attached only when attach
		/// is true.
		/// </summary>
		private T NewObject<T>(string path, Func<ArchiveFolder, string, T> create, bool attach) where T : ArchiveObject
		{
			var parts = this.Names(path);
			var folder = this;
			for (var i = 0; i < parts.Length - 1; i++)
			{
				folder = folder.CreateFolderIf(parts[i], attach);
			}

			// The object is built with the innermost folder as its parent, even when it is not
			// attached yet, so a later Attach can walk the chain up.
			var result = create(folder, parts[parts.Length - 1]);
			if (attach)
			{
				folder.Attach(result);
			}

			return result;
		}

		/// <summary>The names of <paramref name="path"/> below this folder; from the archive's root, see <see cref="ArchiveObject.SplitFromRoot"/>.</summary>
		private string[] Names(string path) => this.ParentFolder == null ? SplitFromRoot(path) : Split(path);

		private ArchiveFolder CreateFolderIf(string name, bool attach)
		{
			// Only a folder is reused. A file of that name is not, and attaching the new folder
			// would replace that file.
			var existing = this.children.OfType<ArchiveFolder>().FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
			if (existing != null)
			{
				return existing;
			}

			var folder = new ArchiveFolder(this.ArchiveImpl, this, name);
			if (attach)
			{
				this.Attach(folder);
			}

			return folder;
		}

		private static bool Matches(string name, string filter)
		{
			// Null, empty, "*" and "*.*" match every name. "*.*" therefore matches names without a
			// dot too.
			if (string.IsNullOrEmpty(filter) || filter == "*" || filter == "*.*")
			{
				return true;
			}

			// * becomes any run of characters and ? becomes one character, with the pattern
			// anchored and case ignored. For example, "*.xml" becomes "^.*\.xml$" and matches
			// "Data.XML".
			var pattern = "^" + Regex.Escape(filter).Replace("\\*", ".*").Replace("\\?", ".") + "$";
			return Regex.IsMatch(name, pattern, RegexOptions.IgnoreCase);
		}
	}
}
