/*
 * Absolute target path plus a recursive-search flag, one per authorized file manipulation.
 */
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Extract
{
	internal class TargetFileMatchingRule
	{
		internal string TargetFile { get; set; }
		
		internal bool IsRecursiveSearch { get; set; }
	}
}
