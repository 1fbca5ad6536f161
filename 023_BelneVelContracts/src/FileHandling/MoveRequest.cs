using System.ServiceModel;

namespace BelneVel.Contracts.FileHandling
{
    /// <summary>
    /// Requests move operation.
    /// </summary>
	[MessageContract]
	public class MoveRequest
	{
        /// <summary>
        /// Path relative to robot controller's virtual file system.
        /// </summary>
		[MessageHeader(MustUnderstand = true)]
		public string SourcePath { get; set; }

        /// <summary>
        /// Path relative to robot controller's virtual file system.
        /// </summary>
		[MessageHeader(MustUnderstand = true)]
		public string TargtePath { get; set; }
	}
}
