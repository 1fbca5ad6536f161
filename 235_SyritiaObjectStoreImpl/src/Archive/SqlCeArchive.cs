using System;
using System.IO;

namespace Syritia.Internal.Archive
{
	// Stand-in for the SQL Server Compact project archive (SQL Server Compact cannot be had here): only the members this code calls.
	/// <summary>
	/// Archive type of project files stored in SQL Server Compact. Such files are converted to the zip
	/// format by the project transformer; opening one here is refused.
	/// </summary>
	internal class SqlCeArchive : ProjectArchive
	{
		public override void Open(string dataSource, FileAccess access)
		{
			throw new NotSupportedException("The project '" + dataSource + "' is stored in SQL Server Compact, which is not available; convert it to the current project format first.");
		}
	}
}
