using System.Runtime.Serialization;

namespace BelneVel.Contracts.FileHandling
{
    /// <summary>
    /// File system object more detailed information in comparison to <see cref="TargetDirectoryInfo"/>.
    /// </summary>
	[DataContract(Namespace = "BelneVel.Contracts")]
	public class TargetFileInfo
	{
        /// <summary>
        /// Path relative to robot controller's virtual file system.
        /// </summary>
		[DataMember(Order = 1, IsRequired = true)]
		public string FullName { get; set; }
	}
}
