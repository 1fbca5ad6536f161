/*
 * Lets the user pick a target folder and then writes one zip archive per device line, with all
 * archives running at once. ArchiveDialog only forwards its button click to
 * ArchiveViewModel.SelectPath. The view model checks that the folder leaves room for the longest
 * generated file name, starts an ArchiveFacade per line, and counts the results still outstanding
 * in waitForResultCount. Each completion callback or start failure lowers that counter.
 * ArchiveReady runs on the dispatcher captured in the constructor and, once the counter reaches
 * zero, restores the cursor, stops the stopwatch and logs the elapsed time. The view model must
 * therefore be created on the UI thread.
 */
namespace BelneVel.KrcOnline.SystemInfo.Dialogs
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Linq;
	using System.Threading;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Documents;
	using System.Windows.Forms;
	using System.Windows.Input;
	using System.Windows.Interop;
	using System.Windows.Threading;

	using BelneVel.AtomsServices.DeviceControllerServices;
	using BelneVel.Contracts.Archive;
	using BelneVel.CoreUtil.ExceptionHandling;
	using BelneVel.CoreUtil.Logging;
	using BelneVel.KrcOnline.SystemInfo.Resources;
	using BelneVel.KrcOnline.SystemInfo.ViewModel;
	using BelneVel.KrcOnline.ViewModel;
	using BelneVel.Common.ResourceAccess;
	using BelneVel.AFApplicationCore;
	using BelneVel.CoreUtil.Windows.Input;
	using BelneVel.OnlineServicesFacade;
	using BelneVel.Contracts.DeviceInfoService;

	#region ArchiveDialog

	/// <summary>
	/// Interaction logic for ArchiveDialog.xaml
	/// </summary>
	public partial class ArchiveDialog : DialogBase
	{
		#region Constructors and Destructors

		public ArchiveDialog()
		{
			InitializeComponent();
		}

		#endregion

		#region Methods

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			((ArchiveViewModel)Model).SelectPath();
			// Marks the routed event handled so it does not bubble further to parent elements.
			e.Handled = true;
		}

		#endregion
	}

	#endregion

	#region ArchiveViewModel

	internal class ArchiveViewModel : ViewModelBase
	{
		#region Const

		/// <summary>
		/// Used both to size the longest possible name in the constructor and to name each zip in
		/// StartArchive, so the two stay consistent.
		/// </summary>
		private const string ArchiveTemplate = "{cell}_{hostname}_{robotname}_{serialnumber}";

		#endregion

		#region Fields

		/// <summary>
		/// Captured at construction; ArchiveReady posts its UI work here because completion
		/// callbacks may arrive on other threads.
		/// </summary>
		private readonly Dispatcher dispatcher;

		/// <summary>
		/// Facades of the current run, one per line; cleared at each start and disposed in
		/// OnDispose.
		/// </summary>
		private readonly List<ArchiveFacade> facades = new List<ArchiveFacade>();

		private readonly int maxArchiveName;

		/// <summary>
		/// Holds the first non-null Path as the baseline for CheckChanges.
		/// </summary>
		private readonly Dictionary<string, object> originalValues;

		private readonly Stopwatch time = new Stopwatch();

		private readonly ICredentialProvider credentialProvider;

		private bool isWithLog = true;

		private string path;

		/// <summary>
		/// Number of archives not yet finished; set to the facade count at start and lowered with
		/// Interlocked on each callback or start failure, and zero ends the run.
		/// </summary>
		private int waitForResultCount;

		#endregion

		#region Constructors and Destructors

		public ArchiveViewModel(
			IViewModel owner,
			ObservableKeyedLinesCollection lines,
			ICredentialProvider credentialProvider)
			: base(owner)
		{
			this.dispatcher = Dispatcher.CurrentDispatcher;
			this.originalValues = new Dictionary<string, object>();
			this.Resources = new SimpleResourceAccessor(ArchiveDialogResource.ResourceManager, false);
			this.OnlineMessageLog = new MessageLogger("Online", "BelneVel.KrcOnline.Common");
			this.LinesCollection = lines;
			ArchiveNameFormatter formatter = new ArchiveNameFormatter(ArchiveTemplate);
			// Longest name any line can produce, e.g. Cell1_krc01_Robot1_123456 gives 25; lines
			// must not be empty, since Max throws on an empty sequence.
			this.maxArchiveName = lines.Max(l => formatter.Format(l.DeviceInfo).Length);
			this.credentialProvider = credentialProvider;
		}

		#endregion

		#region Public Properties

		public ICommand CreateArchiveCommand
		{
			get
			{
				// A new command is built on each read, and raising PropertyChanged for it in
				// ArchiveReady makes bindings fetch it again; it can run only while no wait cursor
				// is set, that is no run in progress, and the path is valid.
				return new RelayCommand(
					this.StartArchive,
					param => Mouse.OverrideCursor == null && this.IsPathValid);
			}
		}

		public bool IsPathValid
		{
			get
			{
				if (string.IsNullOrEmpty(this.Path))
				{
					return false;
				}

				// GetFullPath throws the caught exceptions for malformed or overlong paths, and
				// each simply makes the path invalid.
				try
				{
					// 260 is the Windows MAX_PATH limit, and the 5 covers the separator added by
					// Path.Combine plus ".zip"; with maxArchiveName 25 the full folder path may be
					// at most 230 characters.
					return System.IO.Path.GetFullPath(this.Path).Length
						   <= 260 - this.maxArchiveName - 5;
				}
				catch (ArgumentNullException)
				{
					return false;
				}
				catch (ArgumentException)
				{
					return false;
				}
				catch (NotSupportedException)
				{
					return false;
				}
				catch (System.IO.PathTooLongException)
				{
					return false;
				}
			}
		}

		public bool IsWithLog
		{
			get
			{
				return this.isWithLog;
			}

			set
			{
				if (this.isWithLog == value)
				{
					return;
				}

				this.isWithLog = value;
				this.OnPropertyChanged("IsWithLog");
			}
		}

		public ObservableKeyedLinesCollection LinesCollection { get; private set; }

		public string Path
		{
			get
			{
				return this.path;
			}

			set
			{
				if (this.path == value)
				{
					return;
				}

				// A null field means the path was never set, so the first non-null value becomes
				// the baseline for CheckChanges.
				if (this.path == null)
				{
					this.originalValues.Add("Path", value);
				}

				this.path = value;
				this.OnPropertyChanged("Path");
				// IsPathValid is computed from Path, so bound views are told to re-read it too.
				this.OnPropertyChanged("IsPathValid");
			}
		}

		public int WaitForResultCount => this.waitForResultCount;

		#endregion

		#region Properties

		private MessageLogger OnlineMessageLog { get; set; }

		#endregion

		#region Public Methods and Operators

		/// <summary>
		/// True only when a baseline exists and Path differs from it, e.g. first set to C:\A and
		/// later changed to C:\B.
		/// </summary>
		public bool CheckChanges()
		{
			if (this.originalValues.ContainsKey("Path")
				&& !this.Path.Equals(this.originalValues["Path"] as string))
			{
				return true;
			}

			return false;
		}

		public void SelectPath()
		{
			var folderDialog = new FolderBrowserDialog();
			if (this.Path != null)
			{
				folderDialog.SelectedPath = this.Path;
			}

			// Obtains the window handle of the view, which must be a Window, to own the folder
			// browser.
			var wpfWindow = new WindowInteropHelper((Window)this.View).Handle; // WPF Window
			var win32Window = System.Windows.Forms.Control.FromHandle(wpfWindow);

			// Cancelling leaves Path unchanged.
			if (folderDialog.ShowDialog(win32Window) == DialogResult.OK)
			{
				this.Path = folderDialog.SelectedPath;
			}
		}

		#endregion

		#region Methods

		protected override void OnDispose()
		{
			base.OnDispose();

			// Lets a pending end of run finish, then clears the cursor directly and disposes the
			// facades still held.
			this.ArchiveReady();
			Mouse.OverrideCursor = null;
			foreach (ArchiveFacade facade in this.facades)
			{
				facade.Dispose();
			}

			this.facades.Clear();
		}

		private void ArchiveEndCallback(IAsyncResult asyncResult)
		{
			// The facade was passed as the state object to BeginArchiveAll, which is how the
			// callback finds it.
			var facade = asyncResult.AsyncState as ArchiveFacade;
			// Placeholder name for the error log when the target cannot be read.
			var controllerName = "?";
			try
			{
				if (facade == null)
				{
					return;
				}

				var target = (FullDeviceInfo)facade.Target;
				controllerName = target.HostName + " (" + target.Name + ")";
				// Disposes the facade whether EndArchiveAll returns or throws.
				using (facade)
				{
					string message = facade.EndArchiveAll(asyncResult);
					this.OnlineMessageLog.AddInfo(
						"KrcOnline.ArchiveInfoSuccessfulSave",
						controllerName,
						message);
				}
			}
			catch (OnlineServiceFaultException ex)
			{
				this.OnlineMessageLog.AddError(ex);
			}
			catch (Exception ex)
			{
				this.OnlineMessageLog.AddError(
					"KrcOnline.ArchiveErrorCreateArchive",
					controllerName,
					ex.Message);
			}
			finally
			{
				// The finally block runs even on the early return for a null facade, so every
				// callback lowers the count by one; Interlocked keeps concurrent callbacks from
				// losing updates.
				int count = Interlocked.Decrement(ref this.waitForResultCount);
				DebugLogger.WriteInfo(
					"KRCOnline.OnlineArchive",
					$"ArchiveEnd decrement={count}",
					815);
				this.ArchiveReady();
			}
		}

		private void ArchiveReady()
		{
			// Quick exit off the UI thread while archives are still pending.
			if (this.waitForResultCount > 0)
			{
				return;
			}

			this.dispatcher.BeginInvoke(new Action(() =>
			{
				// Re-checked on the UI thread; a null cursor means an earlier queued call already
				// ended this run, so only the first call to see zero stops the timer, logs the end
				// and refreshes the command.
				if (this.waitForResultCount > 0
					|| Mouse.OverrideCursor == null)
				{
					DebugLogger.WriteWarning(
						"KRCOnline.OnlineArchive",
						$"ArchiveReady decrement={this.waitForResultCount}. Nothing to do!!!",
						816);
					return;
				}

				Mouse.OverrideCursor = null;
				this.time.Stop();
				DebugLogger.WriteInfo(
					"KRCOnline.OnlineArchive",
					$"ArchiveReady decrement={this.waitForResultCount}. End.",
					817);
				this.OnlineMessageLog.AddInfo("KrcOnline.ArchiveInfoEnd", this.time.Elapsed.ToString());
				this.OnPropertyChanged("CreateArchiveCommand");
			}));
		}

		private void StartArchive(object param)
		{
			this.time.Reset();
			this.time.Start();
			this.facades.Clear();
			// The wait cursor also disables CreateArchiveCommand until ArchiveReady clears it.
			Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

			this.facades.AddRange(
				this.LinesCollection.Select(
					(line) => new ArchiveFacade(
						line.DeviceInfo,
						this.credentialProvider)));
			// The count is set before any archive starts, so an early completion cannot drive it
			// to zero while others are still being started.
			Interlocked.Exchange(ref this.waitForResultCount, this.facades.Count);
			DebugLogger.WriteError(
				"KRCOnline.OnlineArchive",
				$"StartArchive Archives Planed: {this.facades.Count}",
				827);

			var formatter = new ArchiveNameFormatter(ArchiveTemplate);

			foreach (ArchiveFacade facade in this.facades)
			{
				string controllerName = "?";
				try
				{
					var target = (FullDeviceInfo)facade.Target;
					controllerName = target.HostName + " (" + target.Name + ")";
					string archiveName = formatter.Format(target);
					// E.g. folder D:\Backup and name Cell1_krc01_Robot1_123456 give
					// D:\Backup\Cell1_krc01_Robot1_123456.zip.
					string archivePath = System.IO.Path.Combine(this.Path, archiveName + ".zip");
					facade.BeginArchiveAll(
						archivePath,
						!this.IsWithLog,
						this.ArchiveEndCallback,
						facade);
					this.OnlineMessageLog.AddInfo("KrcOnline.ArchiveInfoStart", controllerName);
				}
				catch (OnlineServiceFaultException ex)
				{
					// A facade whose start threw is counted off and disposed here so the counter
					// matches the archives still running.
					var count = Interlocked.Decrement(ref this.waitForResultCount);
					DebugLogger.WriteError("KRCOnline.OnlineArchive", $"StartArchive with error '{ex}' decrement={count}", 825);
					this.OnlineMessageLog.AddError(ex);
					facade.Dispose();
				}
				catch (Exception ex)
				{
					var count = Interlocked.Decrement(ref this.waitForResultCount);
					DebugLogger.WriteError("KRCOnline.OnlineArchive", $"StartArchive with error '{ex}' decrement={count}", 825);
					this.OnlineMessageLog.AddError("KrcOnline.ArchiveErrorStart", controllerName, ex.Message);
					facade.Dispose();
				}
			}

			// If every start failed, the count is already zero and this call ends the run;
			// otherwise it returns at once and the last callback ends it.
			this.ArchiveReady();
		}
		#endregion
	}

	#endregion
}
