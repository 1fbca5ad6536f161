using System.ServiceModel;

namespace BelneVel.Contracts.FileHandling
{
    /// <summary>
    /// Creates new directory on robot controller.
    /// </summary>
    [MessageContract]
	public class CreateDirectoryRequest : Implementation.StreamRequestBase
	{
		/// <summary>
		/// Path relative to robot controller's virtual file system.
		/// </summary>
		[MessageHeader(MustUnderstand = true)]
		public string Path { get; set; }
	}
}
