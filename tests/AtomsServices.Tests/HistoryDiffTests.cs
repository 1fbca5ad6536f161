using System.Collections.Generic;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using Xunit;

namespace AtomsServices.Tests
{
	public class HistoryDiffTests
	{
		/// <summary>Against an original without non-blank lines, every line of the other list is a difference.</summary>
		[Fact]
		public void DiffOfAnEmptyOriginalHoldsTheOtherLines()
		{
			var diffs = HistoryDiffComponent.DiffArrays(new[] { "" }, new[] { "DEF Main()", "END" });

			Assert.Equal(new Dictionary<int, string> { { 0, "DEF Main()" }, { 1, "END" } }, diffs);
		}
	}
}
