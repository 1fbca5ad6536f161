using System.ServiceModel;

namespace BelneVel.Contracts.FileHandling
{
    /// <summary>
    /// Contains information if a delete operation was successfull.
    /// </summary>
	[MessageContract]
	public class DeleteFileResult
	{
        /// <summary>
        /// Indicates if the delete operation was successful.
        /// </summary>
		[MessageHeader]
		public bool WasDeleted { get; set; }
	}
}
