using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using Syritia.Archive;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Extract
{
	/// <summary>
	/// Writes external files of the project archive to their target paths when a target file rule matches them.
	/// </summary>
	internal class ArchiveFileExtractor
	{
		private readonly ISearchPathComparer searchPathComparer = new SearchPathComparer();

		/// <summary>True when one of the rules (a target file pattern, searched recursively or not) matches the target path.</summary>
		internal bool ShouldExtract(IExternalFile externalFile, IEnumerable<TargetFileMatchingRule> targetFileMatchingRules, string targetPath)
		{
			return externalFile != null && !string.IsNullOrEmpty(targetPath)
				&& targetFileMatchingRules.Any(rule => this.searchPathComparer.IsMatch(rule.TargetFile, targetPath, rule.IsRecursiveSearch));
		}

		/// <summary>Writes the archive file to <paramref name="targetPath"/>, replacing a file that is there.</summary>
		internal void Extract(IArchiveFile archiveFile, string targetPath)
		{
			archiveFile.Copy(new FileInfo(targetPath), false, true);
		}
	}
}
