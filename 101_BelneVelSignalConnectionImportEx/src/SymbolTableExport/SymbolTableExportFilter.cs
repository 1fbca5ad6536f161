/*
 * Runs a one-page wizard that exports the active device controller's user texts to a file in a
 * chosen language. The wizard host moves through pages with NextPage and PreviousPage and asks
 * CanDoNext and CanDoFinish, which check the current page's entries. It then calls Finish, which
 * runs the export and swaps in a success page. The page writes Language and FileName through
 * internal setters that raise StateChanged, so the host can re-query its buttons. Both values are
 * static, so they carry over to the next filter instance in the same process.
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

namespace BelneVel.SignalConnection.ImportExportWizards.SymbolTableExport {
	public class SymbolTableExportFilter : IImportExportFilter {
		private bool hasLock;
		private int currentPageIndex;
		private UserControl currentPage;
		private readonly List<UserControl> pages;
		private bool finished;
		/// <summary>
		/// Starts as the current UI culture if that culture is neutral, else its parent; for
		/// example, de-DE becomes de.
		/// </summary>
		private static CultureInfo language = CultureInfo.CurrentUICulture.IsNeutralCulture ? CultureInfo.CurrentUICulture : CultureInfo.CurrentUICulture.Parent;
		internal CultureInfo Language {
			get { return language; }
			set {
				language = value;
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

		private readonly IDeviceController controller;
		private static string fileName;

		public SymbolTableExportFilter(IUIFramework2 framework) {
			hasLock = false;
			pages = new List<UserControl>() {
				new SymbolTableExportPage1(this)
			};
			// -1 means no page is shown yet, and the first NextPage moves to page 0.
			currentPageIndex = -1;
			currentPage = null;
			finished = false;
			IContext context = framework?.GetContext("BelneVel.ActiveDeviceController");
			this.controller = context?.Value as IDeviceController;
		}

		public void FireStateChanged() {
			if (StateChanged != null) StateChanged(this, EventArgs.Empty);
		}
		public string Caption => "SymbolTableExport";

		public object[] Parameters { get; set; }

		public string FormatName => "SymbolTableExport";
		public bool CanDoPrevious {
			get { return currentPageIndex > -1 && !IsFinished; }
		}

		public bool CanDoNext {
			get {
				if (currentPageIndex < -1)
					return false;

				// At index -1, Validate returns true, so Next is offered to enter page 0. On page
				// 0 of this one-page list, 0 < 0 fails and only Finish applies.
				return currentPageIndex < (pages.Count - 1) && Validate();
			}
		}

		public bool CanDoFinish {
			get { return !IsFinished && currentPageIndex >= (pages.Count - 1) && Validate(); }
		}

		public bool IsLastPage {
			get { return currentPageIndex == (pages.Count - 1); }
		}

		public Control CurrentPage {
			get { return currentPage; }
		}

		public bool IsFinished {
			get { return finished; }
		}

		public void NextPage() {
			currentPageIndex++;
			if (currentPageIndex < pages.Count) {
				currentPage = pages[currentPageIndex];
				hasLock = true;
			} else {
				// Stepping past the last page returns to the initial state, with no page and no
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

		public void Close() {
			if (hasLock) hasLock = false;
			currentPageIndex = -1;
		}

		public void Cancel() {
			if (hasLock) hasLock = false;
			currentPageIndex = -1;
		}

		public void Finish() {
			UserTextExporter exporter = new UserTextExporter(controller);
			exporter.Export(FileName, Language);

			// UI feedback
			currentPage = new SymbolTableExportSuccessPage();
			// Set only after Export returns; an exception from Export leaves finished false and
			// the current page unchanged.
			finished = true;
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
			if (Language == null)
				return false;
			if (FileName == null)
				return false;
			// Splits the path at the last backslash. For example, C:\out\table.csv gives the
			// directory C:\out, which must exist, and the name table.csv, which must not be blank.
			// A bare name with no backslash fails.
			int index = FileName.LastIndexOf('\\');
			if (index == -1)
				return false;
			if (!Directory.Exists(FileName.Substring(0, index)))
				return false;
			if (FileName.Substring(index + 1).Trim() == string.Empty)
				return false;
			return true;
		}

		#region IImportExportFilter Members

		public event EventHandler StateChanged;

		public ImportExportPrecondition Precondition => ImportExportPrecondition.IoDevicesNotRequired;

		#endregion
	}
}
