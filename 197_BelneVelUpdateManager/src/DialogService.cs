/*
 * Gathers user input through modal dialogs for the update manager: a single controller address, a
 * set of connection entries read from an import file, and a rollout bundle file picked from disk.
 * One object implements the service interface and all three dialog interfaces, and its dialog
 * properties hand back itself, so callers reach each dialog through the service. Import-file
 * options are loaded from and saved back to the settings object. Bundles are checked against and
 * stored through persistence.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.CoreUtil.Logging;
using BelneVel.KrcOnline;
using BelneVel.KrcOnline.OnlineSelection;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.AddDialog;
using BelneVel.UpdateManager.Contracts;
using BelneVel.UpdateManager.FileImporter.View;
using BelneVel.UpdateManager.FileImporter.ViewModel;
using BelneVel.UpdateManager.Persistence;
using BelneVel.UpdateManager.Persistence.Data;
using Microsoft.Win32;
using Syritia.UIFramework.Dialogs;
using BelneVel.UpdateManager.Properties;

namespace BelneVel.UpdateManager
{
	public class DialogService : IDialogService, IAddTargetDialog, IImportFileDialog, IImportDistributionDialog
	{
		private readonly IOnlineSelection onlineSelection;
		private readonly IUpdateManagerPersistence persistence;
		private readonly ITheApplication theApplication;
		private readonly IUpdateManagerSettings updateManagerSettings;

		public DialogService([NotNull] ITheApplication theApplication, [NotNull] IMessageBox messageBox,
			[NotNull] IUpdateManagerPersistence persistence, IOnlineSelection onlineSelection,
			[NotNull] IUpdateManagerSettings updateManagerSettings, [NotNull] IUpdateManagerService updateManagerService)
		{
			if (theApplication == null) throw new ArgumentNullException("theApplication");
			if (messageBox == null) throw new ArgumentNullException("messageBox");
			if (persistence == null) throw new ArgumentNullException("persistence");
			if (updateManagerSettings == null) throw new ArgumentNullException("updateManagerSettings");
			if (updateManagerService == null) throw new ArgumentNullException("updateManagerService");

			this.theApplication = theApplication;
			this.persistence = persistence;
			this.onlineSelection = onlineSelection;
			this.updateManagerSettings = updateManagerSettings;
			MessageBox = messageBox;

		}

		
		public bool TryGetConnectionInfo(out TargetConnectionInfo connectionInfo)
		{
			var viewModel = new AddControllerViewModel(onlineSelection);
			var view = new AddControllerView(viewModel);
			// ShowDialog yields a nullable bool; comparing with true treats both false and null
			// (closed without a result) as a cancel.
			var accepted = theApplication.ShowDialog(view) == true;
			if (!accepted) {
				connectionInfo = null;
				return false;
			}

			// Only the address and server name are taken from the view model, read after the
			// dialog has closed, so they hold what the user last entered.
			connectionInfo = new TargetConnectionInfo(viewModel.Address) {ServerName = viewModel.ServerName};
			return true;
		}


		public IMessageBox MessageBox { get; }

		/// <summary>
		/// Each dialog property returns this instance, so all dialogs share the same message box,
		/// persistence and settings.
		/// </summary>
		public IImportDistributionDialog ImportDistributionDialog
		{
			get { return this; }
		}

		public IAddTargetDialog AddTargetDialog => this;

		public IImportFileDialog ImportFileDialog => this;


		public BundleInfo ImportBundle()
		{
			var fileDialog = new OpenFileDialog
			{
				Title = Resources.ChooseRolloutBundleLabel,
				Filter = "ScatterFiles (*.scatterJob, *.scatterPackage)|*.scatterJob;*.scatterPackage|All files (*.*)|*.*"
			};
			if (fileDialog.ShowDialog() == true)
			{
                //Check whether the file already exists in the Bundle-Directory
                if (persistence.GetBundleInfos().Any(b => Path.GetFileName(b.FullName) == Path.GetFileName(fileDialog.FileName)) && MessageBox.Show(Resources.BundleArreadyExistsMessage, Resources.BundleArreadyExistsTitle, MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                    return null;

                // Only access denial is caught here and turned into a logged error plus a message,
                // ending in a null return; other exceptions from the import reach the caller.
                try {
                    return persistence.ImportBundle(fileDialog.FileName);
                }
                catch (UnauthorizedAccessException e) {
                    DebugLogger.WriteError(e);
                    MessageBox.Show(Resources.BundleAccessDenied, Resources.BundleImportError, MessageBoxButton.OK, MessageBoxImage.Error);
                }
			}

			// Null covers a cancelled picker, a declined overwrite and denied access alike;
			// callers cannot tell these apart.
			return null;
		}

		public bool TryGetConnectionInfos(out ICollection<TargetConnectionInfo> connectionInfos)
		{
			// Previously saved reading and converter options prefill the dialog.
			var viewModel = new ImportFileDialogViewModel(updateManagerSettings.LoadReadingOptions(),
				updateManagerSettings.LoadConverterOptions(), MessageBox);
			var view = new ImportFileDialog(viewModel);
			var accepted = theApplication.ShowDialog(view) == true;
			if (accepted) {
				// Options are written back only on accept, so a cancelled dialog leaves the stored
				// options unchanged for the next import.
				updateManagerSettings.SaveReadingOptions(viewModel.Options);
				updateManagerSettings.SaveConverterOptions(viewModel.ConverterOptions);
				connectionInfos = viewModel.ConnectionInfos;
				return true;
			}

			connectionInfos = null;
			return false;
		}
	}
}
