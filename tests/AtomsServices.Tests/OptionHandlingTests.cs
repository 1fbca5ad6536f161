/*
 * Checks two helpers. An INI section lookup by key and value must treat braces in the value as
 * plain text and return the section up to the next header. A dependency path that names only a
 * folder gives an empty target path.
 */
using BelneVel.AtomsServices.OptionHandling.DependencyNode;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.Helper;
using Xunit;

namespace AtomsServices.Tests
{
	public class OptionHandlingTests
	{
		[Fact]
		public void IniSectionByValueMatchesValueWithBracesLiterally()
		{
			var section = new ActionUtilities().GetIniSectionByValue("[Axes]\nList={1,2}\n[Other]\nList=3", "List", "{1,2}");

			Assert.Equal("[Axes]\nList={1,2}", section);
		}

		[Fact]
		public void DependencyFileInfoOfDependencyFoldersOnlyHasEmptyTargetPath()
		{
			var info = new DependencyFileInfoBuilder().BuildDependencyFileInfoFromFilePath("~KSS V8.5\\");

			Assert.Equal(string.Empty, info.TargetFilePath);
		}
	}
}
