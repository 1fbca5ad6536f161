using System;

namespace Syritia.Archive
{
	/// <summary>
	/// Reports changes of the folders and files of an archive.
	/// </summary>
	public interface IArchiveNotifications
	{
		event EventHandler<ArchiveObjectEventArgs> ArchiveObjectCreated;
		event EventHandler<ArchiveObjectEventArgs> ArchiveObjectRemoved;
		event EventHandler<ArchiveObjectRenamedEventArgs> ArchiveObjectRenamed;
		event EventHandler<ArchiveFileEventArgs> ArchiveFileChanged;
	}
}
