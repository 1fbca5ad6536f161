using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Interfaces.ImportExportWizard;
using BelneVel.Common.ResourceAccess;
using BelneVel.WorkVisual.Trace.Config.Properties;
using BelneVel.WorkVisual.Trace.Config.Util;

namespace BelneVel.WorkVisual.Trace.Config.ImportExport
{
	/// <summary>
	/// Implementation of IImportExportFilter for importing and exporting Trace configurations
	/// </summary>
	public class TraceConfigImportExportFilter : IImportExportFilter
	{
		#region Private Members

		/// <summary>
		/// Used only by Resources, which returns null while the component or its view model is not
		/// yet available.
		/// </summary>
		private readonly TraceConfigImportExportWizardsComponent factory;
		private readonly string traceConfigurationDirectory;
		/// <summary>
		/// Holds full source paths rebuilt by the first page on every selection change. The list
		/// instance is never replaced, so callers may keep a reference to it.
		/// </summary>
		private readonly List<string> traceConfigNames = new List<string>();
		/// <summary>
		/// Contains a single page, so index 0 is both the first and the last page.
		/// </summary>
		private readonly List<UserControl> pages;

		private int currentPageIndex;
		private UserControl currentPage;
		private bool finished;

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public TraceConfigImportExportFilter(TraceConfigImportExportWizardsComponent creator, string traceConfigurationDirectory)
		{
			factory = creator;
			this.traceConfigurationDirectory = traceConfigurationDirectory;
			pages = new List<UserControl>
					{
						new ImportExportPage1(this, traceConfigurationDirectory)
					};
			// An index of -1 means no page is shown yet. The first NextPage call moves to page 0.
			currentPageIndex = -1;
			currentPage = null;
			finished = false;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// browses to the next page
		/// </summary>
		public void NextPage()
		{
			// Moving past the last page resets to -1 and a null page instead of clamping. With one
			// page the sequence is -1, then 0, then back to -1.
			currentPageIndex++;
			if (currentPageIndex < pages.Count)
			{
				currentPage = pages[currentPageIndex];
			}
			else
			{
				currentPageIndex = -1;
				currentPage = null;
			}
		}

		/// <summary>
		/// browses to the previous page
		/// </summary>
		public void PreviousPage()
		{
			// Going back from page 0 returns to the "no page" state at -1.
			currentPageIndex--;
			if (currentPageIndex > -1)
			{
				currentPage = pages[currentPageIndex];
			}
			else
			{
				currentPageIndex = -1;
				currentPage = null;
			}
		}

		/// <summary>
		/// closes the wizard
		/// </summary>
		public void Close()
		{
			// Only the index is reset. CurrentPage keeps its last value and IsFinished stays as it
			// was.
			currentPageIndex = -1;
		}

		/// <summary>
		/// cancels the wizard
		/// </summary>
		public void Cancel()
		{
			currentPageIndex = -1;
		}

		/// <summary>
		/// finishes the import/export
		/// </summary>
		public void Finish()
		{
			var targetDirectory = String.Empty;

			// Check and create if necessary the import/export directory
			if (Import)
			{
				// The import target is created on demand. The export target must already exist,
				// which ValidatePage1 checks.
				if (!Directory.Exists(traceConfigurationDirectory))
				{
					Directory.CreateDirectory(traceConfigurationDirectory);
				}
				targetDirectory = traceConfigurationDirectory;
			}
			else
			{
				// Ensures a trailing separator, e.g. "C:\Out" becomes "C:\Out\"; a value that
				// already ends in one is kept as is.
				targetDirectory = ExportDirectory.EndsWith(Path.DirectorySeparatorChar.ToString())
					? ExportDirectory
					: "{0}{1}".FormatInvariant(ExportDirectory, Path.DirectorySeparatorChar.ToString());
			}

			// Check for already existing Trace configurations
			if (!Overwrite)
			{
				// Runs before any copy, so a clash throws IOException with nothing copied, and
				// Finish stops before the success page.
				CheckForDuplicateFiles(targetDirectory);
			}

			// Move Trace configurations to specified folder
			CopyConfigurationFiles(targetDirectory);

			// Switch to succes page and finish
			currentPage = new ImportExportSuccess(this);
			// Once set, this disables CanDoPrevious and CanDoFinish.
			finished = true;
		}

		#endregion

		#region IImportExportFilter Methods

		/// <summary>
		/// Validates current state for current page
		/// </summary>
		/// <returns>true if current state is valid</returns>
		public bool Validate()
		{
			// An index outside the page list, including -1, counts as valid. That is what lets
			// Next leave the -1 state.
			int index = currentPageIndex;
			if (index < 0 || index >= pages.Count)
			{
				return true;
			}

			// Any page without its own branch below reports invalid.
			var isValid = false;

			// Validate page1
			if (index == 0)
			{
				isValid = ValidatePage1();
			}

			return isValid;
		}

		// ReSharper disable once InconsistentNaming
		internal void FireStateChanged()
		{
			// The handler is copied to a local first, so an unsubscribe between the null check and
			// the call cannot cause a null invocation.
			System.EventHandler handler = StateChanged;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		#endregion

		#region IImportExportFilter Implementations

		/// <summary>
		/// Event which is fired when state changed
		/// </summary>
		public event EventHandler StateChanged;

		/// <summary>
		/// indicates if we import or export trace configuration
		/// </summary>
		public bool Import { get; set; }

		/// <summary>
		///  Gets the export directory.
		/// </summary>
		public string ExportDirectory { get; set; }

		/// <summary>
		///  Gets the Overwrite flag
		/// </summary>
		public bool Overwrite { get; set; }

		/// <summary>
		/// list of trace configurations to import/export
		/// </summary>
		public List<string> TraceConfigNames
		{
			get
			{
				return traceConfigNames;
			}
		}

		/// <summary>
		/// Gets the caption of the wizard.
		/// </summary>
		public string Caption
		{
			get
			{
				return "TraceConfigImportExport";
			}
		}

		/// <summary>
		/// Gets or sets extra parameters, not used
		/// </summary>
		public object[] Parameters { get; set; }

		/// <summary>
		/// Gets the format name of this filter.
		/// </summary>
		public string FormatName
		{
			get
			{
				return "TraceConfigImportExport";
			}
		}

		/// <summary>
		/// Gets a value indicating whether [can do previous].
		/// </summary>
		public bool CanDoPrevious
		{
			get
			{
				// Back is allowed from page 0 down to -1, and never after Finish, even though the
				// index is unchanged then.
				return currentPageIndex > -1 && !IsFinished;
			}
		}

		/// <summary>
		/// Gets a value indicating whether [can do next].
		/// </summary>
		public bool CanDoNext
		{
			get
			{
				if (currentPageIndex < -1)
				{
					return false;
				}
				// With one page, Next is possible only from -1 to 0. The page must also validate.
				return currentPageIndex < pages.Count - 1 && Validate();
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance can do finish.
		/// </summary>
		public bool CanDoFinish
		{
			get
			{
				// At -1 with one page, -1 >= 0 is false, so Finish needs page 0 to be shown and
				// valid.
				return !IsFinished && currentPageIndex >= pages.Count - 1 && Validate();
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is last page.
		/// </summary>
		public bool IsLastPage
		{
			get
			{
				return currentPageIndex == pages.Count - 1;
			}
		}

		/// <summary>
		/// Gets the current page.
		/// </summary>
		public Control CurrentPage
		{
			get
			{
				return currentPage;
			}
		}

		/// <summary>
		/// returns true if finished
		/// </summary>
		public bool IsFinished
		{
			get
			{
				return finished;
			}
		}

		/// <summary>
		/// returns the current precondition for importing/exporting trace configurations
		/// </summary>
		public ImportExportPrecondition Precondition
		{
			get
			{
				return ImportExportPrecondition.InstalledAdagc; // whole system must not be executed to import trace config
			}
		}

		// ReSharper disable once InconsistentNaming
		internal IIndexedResourceAccessor Resources
		{
			get
			{
				// Each link can be missing before the trace component is resolved, so callers must
				// handle null.
				if (factory != null && factory.TraceConfig != null && factory.TraceConfig.ViewModel != null)
				{
					return factory.TraceConfig.ViewModel.Resources;
				}
				return null;
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Validates page1
		/// </summary>
		/// <returns>true if page1 is valid</returns>
		private bool ValidatePage1()
		{
			// Make sure at least one file is selected
			var isValid = TraceConfigNames.Count != 0;

			// Check if target directory already exists
			if (!Import)
			{
				// Export needs an existing destination. For import, the per-file existence check
				// below covers the source.
				isValid &= Directory.Exists(ExportDirectory);
			}

			// Check if all selected files are valid
			foreach (string filePath in TraceConfigNames)
			{
				// The &= operator keeps checking every path; one missing file invalidates the
				// whole selection.
				isValid &= File.Exists(filePath);
			}

			return isValid;
		}

		/// <summary>
		/// Checks incoming directory if it contains duplicate files
		/// </summary>
		/// <param name="targetDirectory">Directory to check</param>
		private void CheckForDuplicateFiles(string targetDirectory)
		{
			// Clashes are found by file name only, so two sources with the same name both match
			// one target file. Null entries are skipped.
			var existingFiles = TraceConfigNames.Where(name => name != null && File.Exists(Path.Combine(targetDirectory, Path.GetFileName(name)))).ToList();
			if (existingFiles.Any())
			{
				var errorFiles = String.Empty;
				foreach (var file in existingFiles)
				{
					// Each pass puts three tabs before the text so far, then a newline and the
					// name. For a.xml and b.xml the result is "\t\t\t\t\t\t\na.xml\nb.xml".
					errorFiles = String.Format("\t\t\t{0}\n{1}", errorFiles, Path.GetFileName(file));
				}

				// The resource text receives the collected names as {0}.
				throw new IOException(String.Format(Properties.Resources.TraceImportDoubleConfigsFail, errorFiles));
			}
		}

		/// <summary>
		/// Copies selected Trace configuration files to selected target directory
		/// </summary>
		/// <param name="targetDirectory">target directory</param>
		private void CopyConfigurationFiles(string targetDirectory)
		{
			foreach (var sourceFile in TraceConfigNames)
			{
				// A null entry becomes an empty path, which File.Copy rejects with an exception.
				var sourceFileName = sourceFile ?? String.Empty;
				var destinationFile = Path.Combine(targetDirectory, Path.GetFileName(sourceFileName));

				// With Overwrite off, File.Copy throws IOException if the target exists by now.
				// Files copied before a failure stay in place.
				File.Copy(sourceFileName, destinationFile, Overwrite);
			}
		}

		#endregion
	}
}
