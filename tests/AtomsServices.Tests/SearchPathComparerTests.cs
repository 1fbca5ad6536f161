/*
 * Tests wildcard matching in non-recursive mode. A '*' folder stands for exactly one folder level,
 * so R1\*\*.src needs a subfolder, and the folder R1 does not match R10 by prefix.
 */
using BelneVel.AtomsServices.OptionHandling.FileManipulations;
using Xunit;

namespace AtomsServices.Tests
{
	public class SearchPathComparerTests
	{
		[Fact]
		public void NonRecursiveWildcardFolderMatchesFilesDirectlyInTheMatchedFolders()
		{
			var comparer = new SearchPathComparer();

			Assert.True(comparer.IsMatch(@"C:\KRC\R1\*\*.src", @"C:\KRC\R1\Program\Main.src", false));
			Assert.False(comparer.IsMatch(@"C:\KRC\R1\*\*.src", @"C:\KRC\R1\Main.src", false));
			Assert.False(comparer.IsMatch(@"C:\KRC\R1\*.src", @"C:\KRC\R10\Main.src", false));
		}
	}
}
