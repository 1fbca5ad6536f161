using System.Collections.Generic;
using System.ServiceModel;

namespace BelneVel.Contracts.FileHandling
{
    /// <summary>
    /// Contains information about robot controller's virtual file system.
    /// </summary>
	[MessageContract]
	public class GetFileInfosResult
	{
        /// <summary>
        /// Collection of <see cref="FullTargetFileInfo"/> instances.
        /// </summary>
		[MessageHeader]
		public IList<FullTargetFileInfo> Files { get; set; }
	}
}
