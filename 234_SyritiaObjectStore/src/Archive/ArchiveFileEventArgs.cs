/*
 * Event data carrying the archive file that an event concerns.
 */
using System;

namespace Syritia.Archive
{
	public class ArchiveFileEventArgs : EventArgs
	{
		public ArchiveFileEventArgs(IArchiveFile archiveFile)
		{
			this.ArchiveFile = archiveFile;
		}

		public IArchiveFile ArchiveFile { get; }
	}
}
