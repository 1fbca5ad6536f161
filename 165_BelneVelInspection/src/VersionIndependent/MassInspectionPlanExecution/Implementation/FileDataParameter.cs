using System.Collections.Generic;
using System.Diagnostics;
using BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard.Enums;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.Implementation
{
	/// <summary>
	/// Container for data: Where to search? (file searcher parameter)
	/// </summary>
	[DebuggerDisplay("{RootPath, SearchParameter}")]
	public class FileDataParameter
	{
		/// <summary>
		/// Gets or sets the base path of the file search.
		/// </summary>
		/// <value>
		/// The base path of the file search.
		/// </value>
		public string RootPath { get; set; }

		/// <summary>
		/// Says whether SearchParameter is read as a regular expression rather than as plain text.
		/// </summary>
		public bool RegularExpressionMode { get; set; }

		public SearchModeInformation SearchMode { get; set; }
		public string SearchParameter { get; set; }

		/// <summary>
		/// The order of this sequence is kept, so it can express a preference among extensions.
		/// </summary>
		public IEnumerable<string> OrderedFileExtensions { get; set; }
	}
}
