namespace BelneVel.AtomsServices.Interfaces.FileDelete
{
	/// <summary>
	/// Stores an archive file and its extracted version.
	/// </summary>
	public class ArchiveFilePathTempFilePathPair
	{
		/// <summary>
		/// The archive file.
		/// </summary>
		public string ArchiveFilePath { get; set; }
		/// <summary>
		/// The extracted file.
		/// </summary>
		public string TempFilePath { get; set; }
	}
}
