/*
 * Shared base for the file import and export wizard filters. It keeps one page per PageType in a
 * dictionary, starting with a null entry for the wizard selection step, and moves between wizard
 * selection and controller selection through NextPage and PreviousPage. Finish runs the subclass's
 * FinishOverride and turns any exception into a LocalizableException; the subclasses then switch
 * to the success page. StateChanged fires whenever the current page changes or a registered page
 * reports a validity change, so a host can re-query the Can* properties.
 */
namespace BelneVel.MadaConfiguration.WorkVisual.FileImportExport
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Windows.Forms;

	using Syritia.Archive;

	using BelneVel.CoreUtil.ExceptionHandling;

	using BelneVel.Interfaces.ImportExportWizard;

	using BelneVel.Atoms.Device;
	using BelneVel.MadaConfiguration.FileImportExport;

	public abstract class FileFilter : IImportExportFilter
	{
		/// <summary>
		/// Replacement messages used by GetLocalizableException for exactly matching exception
		/// types.
		/// </summary>
		internal const string IoExceptionMessage = "Could not copy files to disc.";
		internal const string NotSupportedExceptionMessage = "Could not copy files to disc, as the current directory is read only.";
		internal const string UnauthorizedAccessExceptionMessage = "Could not copy files to disc, because not enough rights.";
		readonly IFileImportExportLogic fileImportExportLogic;
		Control currentPage;
		bool disposed;

		protected FileFilter(IFileImportExportLogic fileImportExportLogic, IList<IDeviceController> controllers)
		{
			this.Controllers = controllers;
			this.fileImportExportLogic = fileImportExportLogic;
			this.Pages = new Dictionary<PageType, VerifiableUserControl>();

			this.AddPage(PageType.WizardSelectionPage, null);
		}

		public event EventHandler StateChanged;

		/// <summary>
		/// Finish is offered only on the controller selection page and only while that page reports
		/// itself valid. The wizard selection step has a null page and so always returns false.
		/// </summary>
		public virtual bool CanDoFinish
		{
			get
			{
				if (this.CurrentPage == null)
				{
					return false;
				}

				if (this.CurrentPageType == PageType.ControllerSelectionPage)
				{
					if (this.CurrentPage is VerifiableUserControl currentPage)
					{
						return currentPage.IsPageValid();
					}
				}

				return false;
			}
		}

		public virtual bool CanDoNext
		{
			get
			{
				return this.CurrentPageType == PageType.WizardSelectionPage;
			}
		}

		public virtual bool CanDoPrevious
		{
			get
			{
				return this.CurrentPageType == PageType.ControllerSelectionPage;
			}
		}

		/// <summary>
		/// Assigning the same reference again raises no StateChanged, so moving to the null wizard
		/// selection page while no page is set raises nothing.
		/// </summary>
		public Control CurrentPage
		{
			get
			{
				return this.currentPage;
			}

			private set
			{
				if (ReferenceEquals(value, this.currentPage))
				{
					return;
				}

				this.currentPage = value;
				this.FireStateChanged();
			}
		}

		public abstract string FormatName { get; }

		public bool IsFinished { get; protected set; }

		public virtual bool IsLastPage =>
			this.CurrentPageType == PageType.ControllerSelectionPage || this.CurrentPageType == PageType.SuccessPage;

		public object[] Parameters { get; set; }

		public virtual ImportExportPrecondition Precondition => ImportExportPrecondition.Project;

		/// <summary>
		/// Cancel and Close both dispose the filter, which disposes and removes every registered
		/// page.
		/// </summary>
		public virtual void Cancel()
		{
			this.Dispose();
		}

		public virtual void Close()
		{
			this.Dispose();
		}

		/// <summary>
		/// IsFinished becomes true only when FinishOverride completes without throwing.
		/// </summary>
		public void Finish()
		{
			try
			{
				this.FinishOverride();
			}
			catch (Exception exception)
			{
				throw GetLocalizableException(exception);
			}

			this.IsFinished = true;
		}

		public virtual void NextPage()
		{
			if (this.CurrentPageType == PageType.WizardSelectionPage)
			{
				this.SetPage(PageType.ControllerSelectionPage);
			}
		}

		public virtual void PreviousPage()
		{
			if (this.CurrentPageType == PageType.ControllerSelectionPage)
			{
				this.SetPage(PageType.WizardSelectionPage);
			}
		}

		public IFileImportExportLogic ImportExportLogic => this.fileImportExportLogic;

		protected IList<IDeviceController> Controllers { get; }

		protected PageType CurrentPageType { get; set; }

		protected Dictionary<PageType, VerifiableUserControl> Pages { get; }

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Types are compared exactly, so derived exceptions such as DirectoryNotFoundException
		/// keep their own message. The original exception is kept as the inner exception.
		/// </summary>
		internal static LocalizableException GetLocalizableException(Exception exception)
		{
			var localizableMessageInfo = new MessageInfo
			{
				Message = exception.Message,
				MessageKey = exception.Message,
			};

			if (exception.GetType() == typeof(IOException))
			{
				localizableMessageInfo.Message = IoExceptionMessage;
				localizableMessageInfo.MessageKey = IoExceptionMessage;
			}
			else if (exception.GetType() == typeof(UnauthorizedAccessException))
			{
				localizableMessageInfo.Message = UnauthorizedAccessExceptionMessage;
				localizableMessageInfo.MessageKey = UnauthorizedAccessExceptionMessage;
			}
			else if (exception.GetType() == typeof(NotSupportedException))
			{
				localizableMessageInfo.Message = NotSupportedExceptionMessage;
				localizableMessageInfo.MessageKey = NotSupportedExceptionMessage;
			}

			return new LocalizableException(localizableMessageInfo, exception);
		}

		/// <summary>
		/// Counts files in all subdirectories, retrying twice after 100 ms pauses and returning 0
		/// if all three attempts fail.
		/// </summary>
		protected internal int GetFilesCount(DirectoryInfo directory)
		{
			try
			{
				return directory.GetFiles("*", SearchOption.AllDirectories).Length;
			}
			catch
			{
				try
				{
					System.Threading.Thread.Sleep(100);
					return directory.GetFiles("*", SearchOption.AllDirectories).Length;
				}
				catch (Exception)
				{
					try
					{
						System.Threading.Thread.Sleep(100);
						return directory.GetFiles("*", SearchOption.AllDirectories).Length;
					}
					catch (Exception)
					{
						return 0;
					}
				}
			}
		}

		/// <summary>
		/// The type is set before the page, so StateChanged listeners already see the new type. An
		/// unregistered type throws KeyNotFoundException from the dictionary.
		/// </summary>
		protected internal void SetPage(PageType pageType)
		{
			this.CurrentPageType = pageType;
			this.CurrentPage = this.Pages[this.CurrentPageType];
		}

		/// <summary>
		/// A null page is stored without subscribing to it, and adding a type again overwrites its
		/// entry.
		/// </summary>
		protected void AddPage(PageType type, VerifiableUserControl page)
		{
			if (page != null)
			{
				page.ValidityChanged += this.ValidationStateChanged;
			}

			this.Pages[type] = page;
		}

		/// <summary>
		/// Pages are unsubscribed, disposed and cleared whether or not disposing is true.
		/// DisposeOverride runs only when disposing, and the flag makes later calls do nothing.
		/// </summary>
		protected void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				foreach (VerifiableUserControl page in this.Pages.Values.Where(p => p != null))
				{
					page.ValidityChanged -= this.ValidationStateChanged;
					page.Dispose();
				}

				this.Pages.Clear();

				if (disposing)
				{
					this.DisposeOverride();
				}
			}

			this.disposed = true;
		}

		protected virtual void DisposeOverride()
		{
		}

		protected abstract void FinishOverride();

		protected void FireStateChanged()
		{
			this.StateChanged?.Invoke(this, EventArgs.Empty);
		}

		protected void SetSuccessMessage(string message)
		{
			if (this.Pages.TryGetValue(PageType.SuccessPage, out VerifiableUserControl currentPage))
			{
				if (currentPage is SuccessPage successPage)
				{
					successPage.SuccessText = message;
				}
			}
		}

		void ValidationStateChanged(object sender, EventArgs e)
		{
			this.FireStateChanged();
		}
	}
}
