/*
 * Lets the object store stand in as an archive folder. Every folder and archive member is passed
 * unchanged to the custom file archive of the working root, so callers can use the store itself as
 * the root of that archive. The target is looked up on every call, so these members follow
 * whichever project or catalog is currently the working root. They throw InvalidOperationException
 * when no solution is open.
 */
using System.Collections.Generic;
using System.IO;
using Syritia.Archive;

namespace Syritia.Internal.ObjectStore.Model
{
	/// <summary>
	/// The object store is also the root folder of the custom file archive of the open project or catalog.
	/// </summary>
	public partial class ObjectStore : IArchiveFolder
	{
		/// <summary>
		/// Resolved on every access and never cached, so this part holds no state; WorkingRoot
		/// throws when the solution has no root.
		/// </summary>
		private IArchiveFolder RootArchive => this.WorkingRoot.CustomFileArchive;

		IArchive IArchiveObject.Archive => this.RootArchive.Archive;

		IArchiveFolder IArchiveObject.Parent => this.RootArchive.Parent;

		/// <summary>
		/// Setting the name through the store renames the archive's root folder; the store's own
		/// name is not changed.
		/// </summary>
		string IArchiveObject.Name
		{
			get { return this.RootArchive.Name; }
			set { this.RootArchive.Name = value; }
		}

		string IArchiveObject.FolderName => this.RootArchive.FolderName;

		string IArchiveObject.FullName => this.RootArchive.FullName;

		FileAttributes IArchiveObject.Attributes
		{
			get { return this.RootArchive.Attributes; }
			set { this.RootArchive.Attributes = value; }
		}

		bool IArchiveObject.Exists => this.RootArchive.Exists;

		IList<IArchiveFile> IArchiveFolder.Files => this.RootArchive.Files;

		IList<IArchiveFolder> IArchiveFolder.Folders => this.RootArchive.Folders;

		void IArchiveObject.Create() => this.RootArchive.Create();

		void IArchiveObject.Remove() => this.RootArchive.Remove();

		ArchiveStatistic IArchiveObject.Statistic() => this.RootArchive.Statistic();

		bool IArchiveFolder.FileExists(string path) => this.RootArchive.FileExists(path);

		bool IArchiveFolder.FolderExists(string path) => this.RootArchive.FolderExists(path);

		IArchiveFile IArchiveFolder.GetFile(string path) => this.RootArchive.GetFile(path);

		IArchiveFolder IArchiveFolder.GetFolder(string path) => this.RootArchive.GetFolder(path);

		IArchiveFolder[] IArchiveFolder.GetFolders(string filter) => this.RootArchive.GetFolders(filter);

		IArchiveFile[] IArchiveFolder.GetFiles(string filter) => this.RootArchive.GetFiles(filter);

		IArchiveFile IArchiveFolder.CreateFile(string path) => this.RootArchive.CreateFile(path);

		IArchiveFolder IArchiveFolder.CreateFolder(string path) => this.RootArchive.CreateFolder(path);

		void IArchiveFolder.Clear() => this.RootArchive.Clear();

		/// <summary>
		/// Both Copy overloads copy the archive root's content, so what is copied depends on the
		/// root that is working at the moment of the call.
		/// </summary>
		void IArchiveFolder.Copy(IArchiveFolder destination, bool overwrite) => this.RootArchive.Copy(destination, overwrite);

		void IArchiveFolder.Copy(DirectoryInfo dir, bool readOnly, bool overwrite) => this.RootArchive.Copy(dir, readOnly, overwrite);

		IArchiveFolder IArchiveFolder.Add(DirectoryInfo dir) => this.RootArchive.Add(dir);

		IArchiveFile IArchiveFolder.Add(FileInfo file) => this.RootArchive.Add(file);
	}
}
