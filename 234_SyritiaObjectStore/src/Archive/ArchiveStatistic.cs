namespace Syritia.Archive
{
	/// <summary>
	/// Number of files and folders below an archive object and the bytes they hold.
	/// </summary>
	public class ArchiveStatistic
	{
		public ArchiveStatistic(int fileCount, int folderCount, long size)
		{
			this.FileCount = fileCount;
			this.FolderCount = folderCount;
			this.Size = size;
		}

		public int FileCount { get; }
		public int FolderCount { get; }
		public long Size { get; }

		/// <summary>
		/// The content's length in bytes as an int (the archive keeps files uncompressed, so it is <see cref="Size"/>;
		/// larger contents give int.MaxValue).
		/// </summary>
		public int OriginalLength => this.Size > int.MaxValue ? int.MaxValue : (int)this.Size;
	}
}
