/*
 * Event data carrying the archive object that an archive event concerns.
 */
using System;

namespace Syritia.Archive
{
	public class ArchiveObjectEventArgs : EventArgs
	{
		public ArchiveObjectEventArgs(IArchiveObject archiveObject)
		{
			this.ArchiveObject = archiveObject;
		}

		public IArchiveObject ArchiveObject { get; }
	}
}
