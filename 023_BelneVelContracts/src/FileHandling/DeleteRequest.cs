using System.ServiceModel;

namespace BelneVel.Contracts.FileHandling
{
    /// <summary>
    /// Deletes robot controller's file system object.
    /// </summary>
    [MessageContract]
	public class DeleteRequest
	{
		/// <summary>
		/// Path relative to robot controller's virtual file system.
		/// </summary>
		[MessageHeader(MustUnderstand = true)]
		public string Path { get; set; }

		/// <summary>
		/// Determines whether to delete a subdirectory, its subdirectories, and all files if directory is deleted.
		/// </summary>
		/// <returns>
		/// true if the directory, its files and its subdirectories are deleted; otherwise, false.
		/// </returns>
		[MessageHeader(MustUnderstand = true)]
		public bool Recursive { get; set; }
	}
}
