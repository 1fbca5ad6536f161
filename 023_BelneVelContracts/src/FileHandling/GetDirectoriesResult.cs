using System.Collections.Generic;
using System.ServiceModel;

namespace BelneVel.Contracts.FileHandling
{
    /// <summary>
    /// Contains information about robot controller's virtual file system directories.
    /// </summary>
	[MessageContract]
	public class GetDirectoriesResult
	{
        /// <summary>
        /// Collection of <see cref="TargetDirectoryInfo"/> instances.
        /// </summary>
		[MessageHeader]
		public IList<TargetDirectoryInfo> Directories { get; set; }
	}
}
