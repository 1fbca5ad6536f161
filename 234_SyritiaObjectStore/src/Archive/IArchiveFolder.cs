/*
 * Folder of an archive that exposes its files and subfolders, finds, tests and creates them by
 * path, and filters them. It copies the folder to another archive folder or to a disk directory
 * and adds disk files or directories. The directory copy defaults to readOnly false and overwrite
 * false.
 */
using System.Collections.Generic;
using System.IO;

namespace Syritia.Archive
{
	public interface IArchiveFolder : IArchiveObject
	{
		IList<IArchiveFile> Files { get; }
		IList<IArchiveFolder> Folders { get; }
		bool FileExists(string path);
		bool FolderExists(string path);
		IArchiveFile GetFile(string path);
		IArchiveFolder GetFolder(string path);
		IArchiveFolder[] GetFolders(string filter);
		IArchiveFile[] GetFiles(string filter);
		IArchiveFile CreateFile(string path);
		IArchiveFolder CreateFolder(string path);
		void Copy(IArchiveFolder destination, bool overwrite);
		void Copy(DirectoryInfo dir, bool readOnly = false, bool overwrite = false);
		IArchiveFolder Add(DirectoryInfo dir);
		IArchiveFile Add(FileInfo file);
		void Clear();
	}
}
