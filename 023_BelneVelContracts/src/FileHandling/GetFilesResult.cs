using System.Collections.Generic;
using System.ServiceModel;

namespace BelneVel.Contracts.FileHandling
{
    /// <summary>
    /// Contains information about robot controller's virtual file system.
    /// </summary>
	[MessageContract]
	public class GetFilesResult
	{
        /// <summary>
        /// Collection of <see cref="TargetFileInfo"/> instances.
        /// </summary>
		[MessageHeader]
		public IList<TargetFileInfo> Files { get; set; }
	}
}
