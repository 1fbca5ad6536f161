using System.ServiceModel;

namespace BelneVel.Contracts.FileHandling
{
    /// <summary>
    /// Requests information about files within robot controller's virtual file system.
    /// </summary>
	[MessageContract]
	public class GetFilesRequest
	{
        /// <summary>
        /// Path relative to robot controller's virtual file system.
        /// </summary>
		[MessageHeader(MustUnderstand = true)]
		public string Path { get; set; }
		
        /// <summary>
        /// Search string to match against the names of files. This parameter supports wildcard characters '*' and '?'.
        /// </summary>
        [MessageHeader(MustUnderstand = true)]
		public string SearchPattern { get; set; }

        /// <summary>
        /// Determines whether the subdirectories should be checked for results.
        /// </summary>
		[MessageHeader(MustUnderstand = true)]
		public bool Recursive { get; set; }
	}
}
