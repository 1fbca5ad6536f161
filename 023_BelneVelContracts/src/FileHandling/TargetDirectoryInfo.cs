namespace BelneVel.Contracts.FileHandling
{
    /// <summary>
    /// Contains information about a directory within robot controller's virtual file system.
    /// </summary>
	public class TargetDirectoryInfo
	{
        /// <summary>
        /// Path relative to robot controller's virtual file system.
        /// </summary>
		public string Path { get; set; }
	}
}
