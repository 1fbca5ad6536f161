/*
 * Checks solution metadata written and read by file path alone. The test saves and closes an empty
 * project, then sets a description, a creator and an extended key on the metadata read from the
 * path, and saves it. It then opens and saves the project in another store and expects all three
 * values to still be there. Metadata asked for a path with no file comes back null.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using Syritia.Components;
using Xunit;
using Store = Syritia.Internal.ObjectStore.Model.ObjectStore;

namespace ObjectStore.Tests
{
	public class SolutionMetadataTests : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "SolutionMetadataTests" + Guid.NewGuid().ToString("N"));

		public SolutionMetadataTests()
		{
			Directory.CreateDirectory(this.folder);
		}

		public void Dispose()
		{
			Directory.Delete(this.folder, true);
		}

		[Fact]
		public void SavedMetadataIsReadBackAndSurvivesSavingTheProject()
		{
			var fileName = Path.Combine(this.folder, "Cell.wvs");
			var store = new Store();
			store.Solution.New(fileName);
			store.Solution.Save();
			// Closing first means the metadata is edited through the file alone, not through an
			// open solution.
			store.Solution.Close();

			var info = store.Solution.GetMetadata(fileName);
			Assert.Null(info.Description);
			info.Description = "Cell 1";
			info.Creators.Add("me");
			info.SetExtendedInfo(new NameValueCollection { { "DeviceId", "42" } });
			info.Save();

			var opened = new Store();
			opened.Solution.Open(fileName);
			// Saving the opened project before reading shows that a project save keeps the
			// metadata written separately.
			opened.Solution.Save();
			var read = ((ISolutionInfoService)opened.Solution).GetMetadata();
			Assert.Equal("Cell 1", read.Description);
			Assert.Equal(new[] { "me" }, read.Creators);
			Assert.Equal("42", read.GetExtendedInfo()["DeviceId"]);
			Assert.Null(opened.Solution.GetMetadata(Path.Combine(this.folder, "Missing.wvs")));
		}
	}
}
