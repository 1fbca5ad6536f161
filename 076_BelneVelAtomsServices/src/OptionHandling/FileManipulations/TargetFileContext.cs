using System.Collections.Generic;
using BelneVel.AtomsServices.OptionHandling.Contracts;
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations
{
	/// <summary>
	/// Target file context
	/// </summary>
	public class TargetFileContext
	{
		/// <summary>
		/// Absolute path to target file
		/// </summary>
		public string AbsolutePath { get; set; }
		
		/// <summary>
		/// Content
		/// </summary>
		public List<string> Content { get; set; }

		/// <summary>
		/// Merge context
		/// </summary>
		public MergeContext MergeContext { get; set; }

		/// <summary>
		/// Path relative to $ROBOTER
		/// </summary>
		public string RelativePath { get; set; }
	}
}
