using System.ServiceModel;

namespace BelneVel.Contracts.FileHandling
{
    /// <summary>
    /// Requests information about directories and files within robot controller's virtual file system.
    /// </summary>
	[MessageContract]
	public class GetFileInfosRequest
	{
        /// <summary>
        /// Path relative to robot controller's virtual file system.
        /// </summary>
		[MessageHeader(MustUnderstand = true)]
		public string Path { get; set; }
		
        /// <summary>
        /// Search string to match against the names of directories and files. This parameter supports wildcard characters '*' and '?'.
        /// </summary>
        [MessageHeader(MustUnderstand = true)]
		public string SearchPattern { get; set; }

        /// <summary>
        /// Determines whether the subdirectories should be checked for results.
        /// </summary>
		[MessageHeader(MustUnderstand = true)]
		public bool Recursive { get; set; }

        /// <summary>
        /// Indicates the amount of information comprised in <see cref="FullTargetFileInfo"/>s.
        /// </summary>
		[MessageHeader(MustUnderstand = true)]
		public IncludeFlags Include { get; set; }
	}
}
