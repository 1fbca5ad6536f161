/*
 * Event data for a renamed archive object, which also keeps the name from before the rename in
 * OldName.
 */
namespace Syritia.Archive
{
	public class ArchiveObjectRenamedEventArgs : ArchiveObjectEventArgs
	{
		public ArchiveObjectRenamedEventArgs(IArchiveObject archiveObject, string oldName)
			: base(archiveObject)
		{
			this.OldName = oldName;
		}

		public string OldName { get; }
	}
}
