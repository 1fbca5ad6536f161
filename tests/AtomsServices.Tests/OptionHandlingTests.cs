/*
 * Tests for option-handling helpers: INI section lookup, dependency file paths and the history
 * differ that merges an add-on's line changes into a file.
 */
using System.Collections.Generic;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.DependencyNode;
using BelneVel.AtomsServices.OptionHandling.FileManipulations;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.Helper;
using Xunit;

namespace AtomsServices.Tests
{
	public class OptionHandlingTests
	{
		[Fact]
		public void IniSectionByValueMatchesValueWithBracesLiterally()
		{
			// The braces in {1,2} must match as plain text; the expected result is the [Axes]
			// section alone, ending before [Other].
			var section = new ActionUtilities().GetIniSectionByValue("[Axes]\nList={1,2}\n[Other]\nList=3", "List", "{1,2}");

			Assert.Equal("[Axes]\nList={1,2}", section);
		}

		[Fact]
		public void DependencyFileInfoOfDependencyFoldersOnlyHasEmptyTargetPath()
		{
			// A path ending in a backslash names a folder, so there is no target file and
			// TargetFilePath must be the empty string.
			var info = new DependencyFileInfoBuilder().BuildDependencyFileInfoFromFilePath("~KSS V8.5\\");

			Assert.Equal(string.Empty, info.TargetFilePath);
		}

		/// <summary>An add-on that removes the last line of a file leaves a ";Removed" marker in its place.</summary>
		[Fact]
		public void RemovingTheLastLineOfAFileLeavesARemovedMarker()
		{
			// Each real line carries the ;Indicator tag, and blank lines are represented by this
			// placeholder line.
			const string placeholder = "EmptyLinePlaceHolder ;Indicator";
			var context = new MergeContext();
			context.OriginalFileContent.AddRange(new[] { placeholder, "DEF Main() ;Indicator", placeholder, "END ;Indicator", placeholder });
			// Compared with the original, only "END ;Indicator" at index 3 is gone; the merge is
			// expected to put ";Removed Option" there, using the name passed to Create.
			context.ManipulatedFileContent.AddRange(new[] { placeholder, "DEF Main() ;Indicator", placeholder, placeholder });

			var merged = new FileManipulationHistoryDifferFactory().Create("Option").Merge(context);

			Assert.Equal(new List<string> { placeholder, "DEF Main() ;Indicator", placeholder, ";Removed Option", placeholder }, merged);
		}

		/// <summary>An uninstall that removes the first line of a file merges without touching the lines left.</summary>
		[Fact]
		public void UndoRemovingTheFirstLineOfAFileKeepsTheOtherLines()
		{
			const string placeholder = "EmptyLinePlaceHolder ;Indicator";
			// In Undo mode the removed first line gets no marker, and the manipulated content
			// comes back unchanged.
			var context = new MergeContext { HistoryMergeMode = HistoryMergeMode.Undo };
			context.OriginalFileContent.AddRange(new[] { placeholder, "DEF Main() ;Indicator", placeholder, "END ;Indicator", placeholder });
			context.ManipulatedFileContent.AddRange(new[] { placeholder, placeholder, "END ;Indicator", placeholder });

			var merged = new FileManipulationHistoryDifferFactory().Create("Option").Merge(context);

			Assert.Equal(new List<string> { placeholder, placeholder, "END ;Indicator", placeholder }, merged);
		}
	}
}
