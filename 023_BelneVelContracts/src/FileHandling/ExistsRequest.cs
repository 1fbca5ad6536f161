using System.ServiceModel;

namespace BelneVel.Contracts.FileHandling
{
    /// <summary>
    /// Requests to check the exsistence of a certain file on robot controller's virtual file system.
    /// </summary>
	[MessageContract]
	public class ExistsRequest
	{
        /// <summary>
        /// Path relative to robot controller's virtual file system.
        /// </summary>
		[MessageHeader(MustUnderstand = true)]
		public string Path { get; set; }
	}
}
