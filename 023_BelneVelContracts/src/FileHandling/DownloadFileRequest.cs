using System.ServiceModel;

namespace BelneVel.Contracts.FileHandling
{
    /// <summary>
    /// Requests to download file content from robot controller's virtual file system.
    /// </summary>
	[MessageContract]
	public class DownloadFileRequest
	{
        /// <summary>
        /// Path relative to robot controller's virtual file system.
        /// </summary>
		[MessageBodyMember]
		public string Path { get; set; }
	}
}
