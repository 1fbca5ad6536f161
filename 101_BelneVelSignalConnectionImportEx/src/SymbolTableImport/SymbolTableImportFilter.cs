/*
 * Runs a one-page wizard that imports user texts from a file into the active device controller.
 * The host moves through pages with NextPage and PreviousPage and consults CanDoNext and
 * CanDoFinish, which check that a language is set and the file exists. It then calls Finish to run
 * the import and show a success page. The page writes Language, FileName and DeleteExistingEntries
 * through internal setters that raise StateChanged; these three values are static, so they persist
 * across filter instances. Duplicate or missing entries met during the import are logged as
 * warnings through the creating component.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Windows.Forms;

using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.UserTexts;
using BelneVel.Interfaces.ImportExportWizard;

namespace BelneVel.SignalConnection.ImportExportWizards.SymbolTableImport {
	public class SymbolTableImportFilter : IImportExportFilter {
		private readonly IDeviceController controller;

		static CultureInfo language = CultureInfo.CurrentUICulture.IsNeutralCulture ? CultureInfo.CurrentUICulture : CultureInfo.CurrentUICulture.Parent;
		static string fileName;
		private readonly ImportExportWizardsComponent factory;
		private readonly List<UserControl> pages;
		private UserControl currentPage;
		private int currentPageIndex;
		private bool finished;
		private bool hasLock;
		private static bool deleteExistingEntries;

		public SymbolTableImportFilter(ImportExportWizardsComponent creator) {
			hasLock = false;
			factory = creator;
			pages = new List<UserControl>();
			pages.Add(new SymbolTableImportPage1(this));

			currentPageIndex = -1;
			currentPage = null;
			finished = false;
			// The controller stays null when there is no UI framework or context; the creator
			// itself is dereferenced here, so it must not be null.
			IContext context = factory.UIFramework?.GetContext("BelneVel.ActiveDeviceController");
			if (context != null) {
				this.controller = context.Value as IDeviceController;
			}
		}

		#region IImportExportFilter Members

		public event EventHandler StateChanged;

		public string Caption {
			get { return "SymbolTableImport"; }
		}

		internal bool DeleteExistingEntries {
			get { return deleteExistingEntries; }
			set {
				deleteExistingEntries = value;
				FireStateChanged();
			}
		}

		internal string FileName {
			get { return fileName; }
			set {
				fileName = value;
				FireStateChanged();
			}
		}

		public string FormatName {
			get { return "SymbolTableImport"; }
		}

		public ImportExportPrecondition Precondition {
			get { return ImportExportPrecondition.IoDevicesNotRequired; }
		}

		internal CultureInfo Language {
			get { return language; }
			set {
				language = value;
				FireStateChanged();
			}
		}

		public bool CanDoFinish {
			get { return !IsFinished && currentPageIndex >= (pages.Count - 1) && Validate(); }
		}

		public bool CanDoNext {
			get {
				if (currentPageIndex < -1)
					return false;

				// From index -1, Validate returns true, so Next opens page 0. There, 0 < 0 fails
				// and Finish takes over.
				return currentPageIndex < (pages.Count - 1) && Validate();
			}
		}

		public bool CanDoPrevious {
			get { return currentPageIndex > -1 && !IsFinished; }
		}

		public Control CurrentPage {
			get { return currentPage; }
		}

		public bool IsFinished {
			get { return finished; }
		}

		public bool IsLastPage {
			get { return currentPageIndex == (pages.Count - 1); }
		}

		public object[] Parameters {
			get;
			set;
		}

		public void Cancel() {
			if (hasLock) hasLock = false;
			currentPageIndex = -1;
		}

		public void Close() {
			if (hasLock) hasLock = false;
			currentPageIndex = -1;
		}

		public void Finish() {
			// The importer takes the delete flag at construction and is disposed when the import
			// ends or throws.
			using (UserTextImporter importer = new UserTextImporter(controller) { DeleteExistingEntries = deleteExistingEntries }) {
				// The handlers are attached before Import, so each duplicate or unmatched key
				// reported during the run is logged with that key.
				importer.DuplicateEntry += (s, e) => {
					factory.Log("ImportExportWizards.SymbolTableDoubleEntry", MessageSeverity.Warning, e.Key);
				};
				importer.EntryNotFound += (s, e) => {
					factory.Log("ImportExportWizards.SymbolTableEntryNotFound", MessageSeverity.Warning, e.Key);
				};
				importer.Import(FileName, Language);
			}

			// UI feedback
			currentPage = new SymbolTableImportSuccessPage();
			// Reached only if Import returns; on an exception, the wizard stays unfinished on its
			// page.
			finished = true;
		}

		public void NextPage() {
			currentPageIndex++;
			if (currentPageIndex < pages.Count) {
				currentPage = pages[currentPageIndex];
				hasLock = true;
			} else {
				// Stepping past the last page resets to the initial state, with no page and no
				// lock.
				currentPageIndex = -1;
				currentPage = null;
				if (hasLock) hasLock = false;
			}
		}

		public void PreviousPage() {
			currentPageIndex--;
			if (currentPageIndex > -1) {
				currentPage = pages[currentPageIndex];
			} else {
				currentPageIndex = -1;
				currentPage = null;
				if (hasLock) hasLock = false;
			}
		}

		#endregion

		public void FireStateChanged() {
			if (StateChanged != null) StateChanged(this, EventArgs.Empty);
		}

		private bool Validate() {
			int index = currentPageIndex;
			if (index < 0 || index >= pages.Count)
				return true;
			bool result = false;
			if (index == 0) {
				result = ValidatePage1();
			}
			return result;
		}

		private bool ValidatePage1() {
			// File.Exists is false for a null, empty or missing path, so Finish stays disabled
			// until an existing file is named.
			return Language != null && File.Exists(FileName);
		}

	}
}
