namespace BelneVel.Common.ApplicationServices.SystemEvents
{
	using System;

	/// <summary>
	/// Supports file modification handling of the file system service.
	/// </summary>
	public class FileModificationContext : IDisposable
	{
		private readonly IFileSystemEvents fileSystemService;

		/// <summary>
		/// Initializes a new instance of the <see cref="FileModificationContext"/> class.
		/// </summary>
		/// <param name="fileSystemService">File system service where to disable file system events while the modification is done</param>
		public FileModificationContext(IFileSystemEvents fileSystemService)
		{
			this.fileSystemService = fileSystemService;
			// Events stay off from construction until Dispose, so wrap the modification in a using
			// block.
			this.fileSystemService.EnableFileChangedEvents = false;
		}

		/// <summary>
		/// Re-enables file system events of the file system service
		/// </summary>
		public void Dispose()
		{
			// Not counted: disposing any context turns events back on, even while another context
			// is still open.
			this.fileSystemService.EnableFileChangedEvents = true;
		}
	}
}
