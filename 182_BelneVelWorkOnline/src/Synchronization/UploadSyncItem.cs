using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.Synchronization
{
	/// <summary>
	/// A synchronization item that transfers a local modification to the target.
	/// </summary>
	public class UploadSyncItem : SyncItem
	{
		public UploadSyncItem(Modification modification)
		{
			// New upload items start active, so without a selection every change is uploaded.
			IsActive = true;
			Modification = modification;
		}

		public SyncConflict Conflict { get; set; }
	}
}
