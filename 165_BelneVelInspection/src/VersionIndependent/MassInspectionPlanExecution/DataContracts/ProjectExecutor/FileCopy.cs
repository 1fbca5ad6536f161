using System.Collections.Generic;
using JetBrains.Annotations;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts.ProjectExecutor
{
	/// <summary>
	/// This class contains the data required for cleaning up file copies in the SYRITIA code. 
	/// </summary>
	public class FileCopy
	{
		/// <summary>
		/// Empty or whitespace-only paths are rejected with ArgumentNullException, the same as
		/// null; otherFiles may be null.
		/// </summary>
		public FileCopy(
			[NotNull] string originalProjectPath,
			[NotNull] string projectPath,
			IReadOnlyList<string> otherFiles)
		{
			if (string.IsNullOrWhiteSpace(originalProjectPath))
			{
				throw new System.ArgumentNullException(nameof(originalProjectPath));
			}

			if (string.IsNullOrWhiteSpace(projectPath))
			{
				throw new System.ArgumentNullException(nameof(projectPath));
			}

			this.OriginalProjectPath = originalProjectPath;
			this.ProjectPath = projectPath;
			// The list is stored as given, so later changes made by the caller remain visible
			// here.
			this.OtherFiles = otherFiles;
		}

		/// <summary>
		///     Gets the project path of the original project.
		/// </summary>
		public string OriginalProjectPath { get; }

		/// <summary>
		/// Files that are copied, in addition to the .sub files.
		/// </summary>
		public IReadOnlyList<string> OtherFiles { get; }

		/// <summary>
		///     Gets the destination project path.
		/// </summary>
		public string ProjectPath { get; set; }
	}
}
