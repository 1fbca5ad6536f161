/*
 * Tests lexicon files end to end, starting from a helper that makes a lexicon-typed solution
 * holding one machine entry with speed 7 and saves it. One test adds that lexicon to a new
 * project, saves, and reopens the project in a fresh store. It expects the lexicon listed under
 * its file name, read-only and with its entry intact, and then opens the lexicon file itself as a
 * lexicon solution. The other test moves the lexicon file before reopening and answers the
 * missing-lexicon event with the new path.
 */
using System;
using System.IO;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.Commands;
using Xunit;
using Store = Syritia.Internal.ObjectStore.Model.ObjectStore;

namespace ObjectStore.Tests
{
	public class LexiconTests : IDisposable
	{
		/// <summary>
		/// A new GUID in the folder name gives every test instance its own folder, so tests run in
		/// parallel do not share files.
		/// </summary>
		private readonly string folder = Path.Combine(Path.GetTempPath(), "ObjectStoreTests" + Guid.NewGuid().ToString("N"));

		public LexiconTests()
		{
			Directory.CreateDirectory(this.folder);
		}

		public void Dispose()
		{
			// The recursive delete removes the saved project and lexicon files along with the
			// folder.
			Directory.Delete(this.folder, true);
		}

		/// <summary>Creates a lexicon file the way File.New with the lexicon type does, holding one entry.</summary>
		private string CreateLexicon(string name)
		{
			var fileName = Path.Combine(this.folder, name + FileTypes.Lexicon);
			var store = new Store();
			// Running the new-solution command switches the store to the lexicon type, and the
			// asserts after it confirm there is no working project before the entry is added.
			new FileNewCommand.NewSolution(store) { SolutionType = SolutionType.Lexicon }.Execute();
			Assert.Equal(SolutionType.Lexicon, store.Solution.SolutionType);
			Assert.Null(store.Solution.WorkingProject);
			var entry = (IMachine)store.DomainObjectManager.AddNew(typeof(IMachine), "Entry");
			// Speed 7 is the value the project test later reads back through the reopened lexicon,
			// showing its content was loaded.
			entry.Speed = 7;
			store.Solution.SaveAs(fileName);
			return fileName;
		}

		[Fact]
		public void NewLexiconIsAddedToAProjectAndOpensAgainWithIt()
		{
			var lexiconFile = this.CreateLexicon("Terms");
			var projectFile = Path.Combine(this.folder, "Cell" + FileTypes.Project);
			var store = new Store();
			store.Solution.New(projectFile);
			LexiconEventArgs added = null;
			store.Solution.LexiconAdded += (s, e) => added = e;
			// Adding raises LexiconAdded with the same object that is returned and marks the
			// solution dirty, which is why Save follows.
			var lexicon = store.Solution.AddLexicon(lexiconFile);
			Assert.Same(lexicon, added.Lexicon);
			Assert.True(store.Solution.IsDirty);
			store.Solution.Save();

			var opened = new Store();
			opened.Solution.Open(projectFile);
			Assert.Equal(SolutionType.Solution, opened.Solution.SolutionType);
			// The lexicon is keyed by its file name without extension, here Terms.
			var reopened = opened.Solution.Lexicons["Terms"];
			Assert.True(reopened.ReadOnly);
			Assert.Equal(7, opened.DomainObjectManager.GetDomainObjects<IMachine>((IDomainRoot)reopened).Single().Speed);

			// Opening the lexicon file in the same store replaces the project, so the solution
			// type becomes Lexicon and its objects are queried without a root.
			opened.Solution.Open(lexiconFile);
			Assert.Equal(SolutionType.Lexicon, opened.Solution.SolutionType);
			Assert.NotNull(opened.Solution.WorkingLexicon);
			Assert.Equal("Entry", opened.DomainObjectManager.GetDomainObjects<IMachine>().Single().Name);
		}

		[Fact]
		public void MissingLexiconIsAskedForWhenTheProjectOpens()
		{
			var lexiconFile = this.CreateLexicon("Terms");
			var projectFile = Path.Combine(this.folder, "Cell" + FileTypes.Project);
			var store = new Store();
			store.Solution.New(projectFile);
			// The project is saved both before and after the lexicon is added, so the file on disk
			// ends up holding the lexicon reference the reopened project looks for.
			store.Solution.Save();
			store.Solution.AddLexicon(lexiconFile);
			store.Solution.Save();
			var moved = Path.Combine(this.folder, "Moved" + FileTypes.Lexicon);
			File.Move(lexiconFile, moved);
			var opened = new Store();
			MissingLexiconEventArgs missing = null;
			// The handler records the path the project still refers to and supplies the moved
			// file, so the lexicon is keyed by the moved name, Moved, not Terms.
			opened.Solution.MissingLexicon += (s, e) =>
			{
				missing = e;
				e.AlternativeLexiconPath = moved;
			};
			opened.Solution.Open(projectFile);
			Assert.Equal(lexiconFile, missing.LexiconPath);
			Assert.Equal("Moved", opened.Solution.Lexicons.Keys.Single());
		}
	}
}
