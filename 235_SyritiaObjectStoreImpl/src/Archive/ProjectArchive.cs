/*
 * Keeps a whole project archive in memory as a root folder and maps it to and from a zip file.
 * Open and Reopen read every entry into ArchiveFile and ArchiveFolder objects. Compact, and Export
 * through it, writes all objects back through a temporary file. The loading flag is shared with
 * the folder code's notifications, so reading or clearing raises no created, removed or
 * file-changed events. State events follow Create, Open and Close, and Reopen also raises Reload.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Syritia.Archive;

namespace Syritia.Internal.Archive
{
	/// <summary>
	/// The folders and files of a project file: a zip file whose entries are the files (with their folder
	/// path) and empty folders (entries ending in '/'), read into memory on open and written back on save.
	/// </summary>
	internal class ProjectArchive : ArchiveFolder, IArchive, IArchiveNotifications
	{
		/// <summary>
		/// True while entries are read or children are cleared, which silences OnCreated, OnRemoved
		/// and OnFileChanged.
		/// </summary>
		private bool loading;

		public ProjectArchive()
			: base(null, null, string.Empty)
		{
		}

		public event EventHandler<ArchiveObjectEventArgs> ArchiveObjectCreated;

		public event EventHandler<ArchiveObjectEventArgs> ArchiveObjectRemoved;

		public event EventHandler<ArchiveObjectRenamedEventArgs> ArchiveObjectRenamed;

		public event EventHandler<ArchiveFileEventArgs> ArchiveFileChanged;

		public event CancelEventHandler Recover;

		public event EventHandler Reload;

		public event EventHandler StateChanged;

		public bool IsSubArchive => false;

		public bool IsOpen { get; private set; }

		public bool Changed { get; private set; }

		public bool ReadOnly { get; private set; }

		public string DataSource { get; private set; }

		public bool SupportsCompression => true;

		/// <summary>
		/// Counts every file and folder at every depth, walking the tree again on each read.
		/// </summary>
		public int Count => this.AllObjects(this).Count();

		public void BeginUpdate()
		{
		}

		public void EndUpdate()
		{
		}

		public void AbortUpdate()
		{
		}

		public void Create(string dataSource)
		{
			// The previous contents are dropped without events before the new data source is
			// recorded.
			this.Clear();
			this.DataSource = dataSource;
			this.ReadOnly = false;
			this.IsOpen = true;
			this.Changed = false;
			this.StateChanged?.Invoke(this, EventArgs.Empty);
		}

		public virtual void Open(string dataSource, FileAccess access)
		{
			this.Clear();
			// Entries are added silently. Listeners learn of the new contents only through
			// StateChanged below.
			this.loading = true;
			try
			{
				this.ReadEntries(dataSource);
			}
			finally
			{
				// The flag is reset even when reading throws, so later edits still raise events.
				this.loading = false;
			}

			this.DataSource = dataSource;
			this.ReadOnly = access == FileAccess.Read;
			this.IsOpen = true;
			this.Changed = false;
			this.StateChanged?.Invoke(this, EventArgs.Empty);
		}

		protected virtual void ReadEntries(string dataSource)
		{
			using (var zip = System.IO.Compression.ZipFile.OpenRead(dataSource))
			{
				foreach (var entry in zip.Entries)
				{
					// An entry that ends in a separator is an empty folder. Folders that hold
					// files are recreated through their files' paths.
					var isFolder = entry.FullName.EndsWith("/", StringComparison.Ordinal) || entry.FullName.EndsWith("\\", StringComparison.Ordinal);
					if (isFolder)
					{
						this.CreateFolder(EntryPath(entry.FullName));
						continue;
					}

					// CreateFile attaches the file and any missing folders on its path.
					var file = (ArchiveFile)this.CreateFile(EntryPath(entry.FullName));
					using (var stream = entry.Open())
					using (var buffer = new MemoryStream())
					{
						stream.CopyTo(buffer);
						file.Data = buffer.ToArray();
					}
				}
			}
		}

		/// <summary>
		/// The zip entry name of an archive path: names separated by '/'; a first name that holds '/' itself (an object's
		/// folder, see <see cref="ArchiveObject.SplitFromRoot"/>) is ended by '\\' instead, so it reads back as one name.
		/// </summary>
		private static string EntryName(string fullName)
		{
			// The archive path separates names with '\\'. When the first name holds no '/', every
			// '\\' simply becomes '/', so "a\\b.txt" gives "a/b.txt". When the first name holds
			// '/', it stays and ends in '\\': "x/y\\c" gives "x/y\\c", and a lone "x/y" gives
			// "x/y\\".
			var end = fullName.IndexOf('\\');
			var first = end < 0 ? fullName : fullName.Substring(0, end);
			if (first.IndexOf('/') < 0)
			{
				return fullName.Replace('\\', '/');
			}

			return end < 0 ? first + "\\" : first + "\\" + fullName.Substring(end + 1).Replace('\\', '/');
		}

		/// <summary>The archive path of a zip entry (see <see cref="EntryName"/>): an entry without '\\' holds only '/' between names.</summary>
		private static string EntryPath(string entryName)
		{
			// An entry name without '\\' came from the plain form, so its '/' turns back into
			// '\\'. The escaped form is already an archive path.
			return entryName.IndexOf('\\') < 0 ? entryName.Replace('/', '\\') : entryName;
		}

		public void Reopen(string dataSource)
		{
			// The archive is reopened with the same access as before.
			this.Open(dataSource, this.ReadOnly ? FileAccess.Read : FileAccess.ReadWrite);
			this.Reload?.Invoke(this, EventArgs.Empty);
		}

		public void Close()
		{
			this.Clear();
			this.IsOpen = false;
			this.StateChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Writes all folders and files to <paramref name="dataSource"/> as a zip file.</summary>
		public virtual void Compact(string dataSource)
		{
			// The zip is built in a side file and replaces the target only after it is complete,
			// so a failed write leaves the old file in place.
			var temp = dataSource + ".tmp";
			using (var zip = System.IO.Compression.ZipFile.Open(temp, ZipArchiveMode.Create))
			{
				// Parents come before their children, because AllObjects yields each folder before
				// its contents.
				foreach (var obj in this.AllObjects(this))
				{
					var path = EntryName(obj.FullName);
					if (obj is ArchiveFile file)
					{
						using (var stream = zip.CreateEntry(path).Open())
						{
							stream.Write(file.Data, 0, file.Data.Length);
						}
					}
					else if (!((ArchiveFolder)obj).Children.Any())
					{
						// The separator that is appended matches the form EntryName chose: '/' for
						// plain names and '\\' for escaped ones. ReadEntries then recognises the
						// entry as a folder.
						zip.CreateEntry(path.EndsWith("\\", StringComparison.Ordinal) ? path : path + (path.IndexOf('\\') < 0 ? "/" : "\\"));
					}
				}
			}

			if (File.Exists(dataSource))
			{
				File.Delete(dataSource);
			}

			File.Move(temp, dataSource);
		}

		public void Copy(IArchive destination)
		{
			this.Copy(destination, true);
		}

		public void Rename(string dataSource, string newName)
		{
			// The file is renamed inside its own directory. The archive's DataSource is not
			// updated.
			File.Move(dataSource, Path.Combine(Path.GetDirectoryName(dataSource) ?? string.Empty, newName));
		}

		public void Delete()
		{
			this.Delete(this.DataSource);
		}

		public void Delete(string dataSource)
		{
			File.Delete(dataSource);
		}

		/// <summary>Empties the archive without reporting each removal.</summary>
		public void Clear()
		{
			// The root's children are detached silently. Detaching a folder removes its whole
			// subtree with it.
			this.loading = true;
			try
			{
				foreach (var child in this.Children.ToList())
				{
					this.Detach(child);
				}
			}
			finally
			{
				this.loading = false;
			}
		}

		public void Export(string fileName)
		{
			this.Compact(fileName);
			this.DataSource = fileName;
			this.ReadOnly = false;
			// After exporting, the archive points at the new file as a writable, unchanged source.
			this.Changed = false;
		}

		public void Import(string fileName)
		{
			this.Open(fileName, FileAccess.ReadWrite);
		}

		public IArchive CreateSubArchive(IArchiveFolder root)
		{
			throw new NotSupportedException("A project archive has no sub-archives.");
		}

		/// <summary>
		/// The archive is emptied and marked closed. Unlike Close, Dispose raises no StateChanged.
		/// </summary>
		public void Dispose()
		{
			this.Clear();
			this.IsOpen = false;
		}

		/// <summary>
		/// Writes and attaches call this first. It throws while the archive is open read-only.
		/// </summary>
		internal void CheckWritable()
		{
			if (this.ReadOnly)
			{
				throw new InvalidOperationException("The archive '" + this.DataSource + "' is read-only.");
			}
		}

		internal void MarkChanged()
		{
			this.Changed = true;
		}

		internal void OnCreated(ArchiveObject obj)
		{
			if (!this.loading)
			{
				this.ArchiveObjectCreated?.Invoke(this, new ArchiveObjectEventArgs(obj));
			}
		}

		internal void OnRemoved(ArchiveObject obj)
		{
			if (!this.loading)
			{
				this.ArchiveObjectRemoved?.Invoke(this, new ArchiveObjectEventArgs(obj));
			}
		}

		internal void OnRenamed(ArchiveObject obj, string oldName)
		{
			this.ArchiveObjectRenamed?.Invoke(this, new ArchiveObjectRenamedEventArgs(obj, oldName));
		}

		internal void OnFileChanged(ArchiveFile file)
		{
			if (!this.loading)
			{
				this.ArchiveFileChanged?.Invoke(this, new ArchiveFileEventArgs(file));
			}
		}

		/// <summary>
		/// Walks depth-first and yields each folder before its contents. Compact relies on this
		/// order.
		/// </summary>
		protected System.Collections.Generic.IEnumerable<ArchiveObject> AllObjects(ArchiveFolder folder)
		{
			foreach (var child in folder.Children)
			{
				yield return child;
				if (child is ArchiveFolder sub)
				{
					foreach (var inner in this.AllObjects(sub))
					{
						yield return inner;
					}
				}
			}
		}
	}
}
