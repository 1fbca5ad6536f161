using System;

namespace BelneVel.BackupManagerService.Interfaces
{
	/// <summary>
	/// Provides methods to inspect the current processes.
	/// </summary>
	public interface IProcessInspector
	{
		/// <summary>
		/// Acquire processtoken.
		/// This token is used to allow only one backup or restore at a time. After the backup or restore operation has ended ReleaseStartupToken needs to be called. Otherwise the process is not able to start again, because it is locked.
		/// </summary>
		/// <returns>Unique process token id.</returns>
		Guid AcquireStartupToken(string ip);

		/// <summary>
		/// Release Token for execution after backup or restore is completely finished.
		/// </summary>
		/// <param name="token">Unique process token id.</param>
		void ReleaseStartupToken(Guid token);
	    /// <summary>
	    /// Clears all tokens that are held.
	    /// </summary>
	    void Reset();
    }
}
