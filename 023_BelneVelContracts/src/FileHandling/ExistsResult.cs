using System.ServiceModel;

namespace BelneVel.Contracts.FileHandling
{
    /// <summary>
    /// Contains information if a file exists.
    /// </summary>
    [MessageContract]
	public class ExistsResult
	{
        /// <summary>
        /// Determines whether the given path refers to an existing file system object.
        /// </summary>
        [MessageHeader]
		public bool Exists { get; set; }
	}
}
