/*
 * Imports rollouts picked in a multi-select XML file dialog into the rollout management view
 * model. For each chosen file, Execute clears its read-only flag and reads the rollout name from
 * the XML. It then drops names that start with a dot or clash with a known name, and shows one
 * warning listing them. Each remaining file is copied to <rollout
 * directory>/<name>/RolloutInfo.xml, and a settings view model is built from persistence. Rollouts
 * whose view model can't be built are deleted again. Finally the last remaining name in natural
 * order is selected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Input;
using System.Xml;
using System.Xml.Linq;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.View;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.Persistence;
using BelneVel.UpdateManager.Properties;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;
using BelneVel.UpdateManager.SessionManagement;

namespace BelneVel.UpdateManager.Commands.RolloutManager
{
	public class ImportRolloutCommand : CommandWithParameterBase, IImportRolloutCommand
	{
		/// <summary>
		/// Every imported file is stored under this fixed name inside its own rollout folder.
		/// </summary>
		private const string InfoFileName = "RolloutInfo.xml";
		private readonly IFileInfoFactory fileInfoFactory;
		private readonly IFileSystemAccess fileSystemAccess;
		private readonly IUpdateManagerPersistence managerPersistence;
		private readonly ILandaliaMessageBoxLauncher messageBox;
		private readonly IOpenFileDialog openFileDialog;
		private readonly IRolloutDirectory rolloutDirectory;
		private readonly IRolloutSettingsViewModelFactory rolloutSettingsViewModelFactory;
		/// <summary>
		/// Set by GetRolloutNameAndPath and read at the end of that same call to build the pair.
		/// </summary>
		private string rolloutName;

		public ImportRolloutCommand([NotNull] IFileSystemAccess fileSystemAccess, [NotNull] ILandaliaMessageBoxLauncher messageBox, [NotNull] IOpenFileDialog openFileDialog, [NotNull] IRolloutDirectory rolloutDirectory, [NotNull] IFileInfoFactory fileInfoFactory, [NotNull] IRolloutSettingsViewModelFactory rolloutSettingsViewModelFactory, [NotNull] IUpdateManagerPersistence managerPersistence)
		{
			if (fileSystemAccess == null)
			{
				throw new ArgumentNullException(nameof(fileSystemAccess));
			}

			if (messageBox == null)
			{
				throw new ArgumentNullException(nameof(messageBox));
			}

			if (openFileDialog == null)
			{
				throw new ArgumentNullException(nameof(openFileDialog));
			}

			if (rolloutDirectory == null)
			{
				throw new ArgumentNullException(nameof(rolloutDirectory));
			}

			if (fileInfoFactory == null)
			{
				throw new ArgumentNullException(nameof(fileInfoFactory));
			}

			if (rolloutSettingsViewModelFactory == null)
			{
				throw new ArgumentNullException(nameof(rolloutSettingsViewModelFactory));
			}

			if (managerPersistence == null)
			{
				throw new ArgumentNullException(nameof(managerPersistence));
			}

			this.fileSystemAccess = fileSystemAccess;
			this.messageBox = messageBox;
			this.openFileDialog = openFileDialog;
			this.rolloutDirectory = rolloutDirectory;
			this.fileInfoFactory = fileInfoFactory;
			this.rolloutSettingsViewModelFactory = rolloutSettingsViewModelFactory;
			this.managerPersistence = managerPersistence;
		}

		public override bool CanExecute(object parameter)
		{
			// Only a rollout management view model can be the target; Execute returns silently for
			// any other parameter.
			return parameter is IRolloutManagementViewModel;
		}

		public override void Execute(object parameter)
		{
			var viewModel = parameter as IRolloutManagementViewModel;
			if (viewModel == null)
			{
				return;
			}

			// Snapshot of the names present before import; FilterOutNewRolloutsWithProhibitedName
			// appends accepted names to this list, so duplicates within one selection are caught
			// too.
			var existingRolloutNames = viewModel.Rollouts.Select(r => r.Name).ToList();
			InitializeOpenFileDialog();

			// Anything but an explicit true (cancel or null) ends the command without touching any
			// file.
			bool? result = openFileDialog.ShowDialog();

			if (result != true)
			{
				return;
			}

			var importedRolloutFilePaths = openFileDialog.FileNames.ToList();
			if (!importedRolloutFilePaths.Any())
			{
				return;
			}

			// Key is the source file path, Value the rollout name; later steps remove rejected
			// pairs, and only what remains is copied, loaded and selected.
			var newRolloutNameAndPathPairs = new List<KeyValuePair<string, string>>();
			try
			{
				// An IOException from any file ends the whole import in the catch below; files
				// already parsed by then are not copied.
				foreach (string path in importedRolloutFilePaths)
				{
					//Imported rollout files may be read only. When imported the IsReadOnly-Flag of the file must be removed.
					var info = fileInfoFactory.Create(path);
					info.IsReadOnly = false;

					GetRolloutNameAndPath(path, newRolloutNameAndPathPairs);
				}

				// Removes rejected pairs from the list in place and returns the warning text,
				// which is empty when nothing was rejected.
				string messageStringForInvalidRolloutNames = FilterOutNewRolloutsWithProhibitedName(newRolloutNameAndPathPairs, existingRolloutNames);

				if (messageStringForInvalidRolloutNames.Length > 0)
				{
					messageBox.Show(messageStringForInvalidRolloutNames, Resources.BundleImportError, LandaliaMessageBoxMessageType.Warn);
				}

				// If every name was rejected, the warning above is the only feedback and nothing
				// is copied.
				if (!newRolloutNameAndPathPairs.Any())
				{
					return;
				}

				CopyImportableRolloutFilesToRolloutDirectory(newRolloutNameAndPathPairs);

				// Must follow the copy step, because the view models are loaded through
				// persistence by rollout name from the copied files.
				TryToAddImportedRolloutToRolloutList(newRolloutNameAndPathPairs, viewModel);

				// Pairs whose view model failed were removed, so this can be zero even though
				// files were copied.
				if (newRolloutNameAndPathPairs.Count > 0)
				{
					RefreshUiIfAnyRolloutImported(newRolloutNameAndPathPairs, viewModel);
				}
			}
			catch (IOException e)
			{
				DebugLogger.WriteError(e);
				messageBox.Show(CommonResources.File_Already_Open_ElseWhere, Resources.BundleImportError, LandaliaMessageBoxMessageType.Warn);
			}
		}

		/// <summary>
		/// Builds up to two sections, each a header followed by the names in natural order; an
		/// empty list adds no section.
		/// </summary>
		private static void CreateErrorMessages(IReadOnlyCollection<string> namesInvalidBecauseStartWithDot, StringBuilder messageStringBuilder, IReadOnlyCollection<string> namesInvalidBecauseAlreadyReserved)
		{
			if (namesInvalidBecauseStartWithDot.Any())
			{
				messageStringBuilder.AppendLine(Resources.RolloutNameCanNotStartWithDotImportMessage);
				namesInvalidBecauseStartWithDot.OrderByNatural(s => s).ForEach(s => messageStringBuilder.AppendLine(s));
				messageStringBuilder.AppendLine();
			}

			if (namesInvalidBecauseAlreadyReserved.Any())
			{
				messageStringBuilder.AppendLine();
				messageStringBuilder.AppendLine(Resources.RolloutAlreadyExistsImportMessage);
				namesInvalidBecauseAlreadyReserved.OrderByNatural(s => s)
					.ForEach(s => messageStringBuilder.AppendLine(s));
			}
		}

		/// <summary>
		/// Example: with known names ["A"] and imported names "a", ".x", "B", "B", "a" is rejected
		/// as reserved (case-insensitive), ".x" for its dot, the first "B" is kept, and the second
		/// "B" is rejected as reserved.
		/// </summary>
		private static string FilterOutNewRolloutsWithProhibitedName(ICollection<KeyValuePair<string, string>> newRolloutPathWithNamePairs, List<string> reservedRolloutNames)
		{
			// Iterates over a copy because rejected pairs are removed from the caller's collection
			// inside the loop.
			var importedRolloutFilePathWithNamePairs = newRolloutPathWithNamePairs.ToList();
			var namesInvalidBecauseStartWithDot = new List<string>();
			var namesInvalidBecauseAlreadyReserved = new List<string>();
			foreach (var rolloutPathWithNamePair in importedRolloutFilePathWithNamePairs)
			{
				if (rolloutPathWithNamePair.Value.StartsWith("."))
				{
					namesInvalidBecauseStartWithDot.Add(rolloutPathWithNamePair.Value);
					newRolloutPathWithNamePairs.Remove(rolloutPathWithNamePair);
					continue;
				}

				if (reservedRolloutNames.Any(n => n.Equals(rolloutPathWithNamePair.Value, StringComparison.CurrentCultureIgnoreCase)))
				{
					namesInvalidBecauseAlreadyReserved.Add(rolloutPathWithNamePair.Value);
					newRolloutPathWithNamePairs.Remove(rolloutPathWithNamePair);
				}

				// Accepted names are reserved so a later file in the same selection with the same
				// name is rejected.
				reservedRolloutNames.Add(rolloutPathWithNamePair.Value);
			}

			var messageStringBuilder = new StringBuilder();
			CreateErrorMessages(namesInvalidBecauseStartWithDot, messageStringBuilder, namesInvalidBecauseAlreadyReserved);

			return messageStringBuilder.ToString();
		}

		private static void RefreshUiIfAnyRolloutImported(List<KeyValuePair<string, string>> newRolloutNameAndPathPairs, IRolloutManagementViewModel rolloutManagementViewModel)
		{
			// Picks the last name under OrderByNatural, not the last file chosen in the dialog.
			string nameOfTheLastImportedRollout = newRolloutNameAndPathPairs
				.Select(r => r.Value)
				.OrderByNatural(r => r)
				.LastOrDefault();

			// A name that isn't found gives null, which is passed to SetSelectedRollout as it is.
			IRolloutSettingsViewModel vm = rolloutManagementViewModel.Rollouts.FirstOrDefault(r => r.Name == nameOfTheLastImportedRollout);
			rolloutManagementViewModel.SetSelectedRollout(vm);
		}

		private void CopyImportableRolloutFilesToRolloutDirectory(List<KeyValuePair<string, string>> rolloutPathWithNamePairs)
		{
			foreach (var pair in rolloutPathWithNamePairs)
			{
				string rolloutFolderPath = Path.Combine(rolloutDirectory.FullName, pair.Value);
				string rolloutInfoFilePath = Path.Combine(rolloutFolderPath, InfoFileName);

				// The name has passed the invalid-character and leading-dot checks, so it forms a
				// single folder under the rollout directory.
				fileSystemAccess.CreateDirectory(rolloutFolderPath);
				fileSystemAccess.Copy(pair.Key, rolloutInfoFilePath);
			}
		}

		private IRolloutSettingsViewModel TryCreateViewModelForImportedRollout(string importedRolloutName, IRolloutManagementViewModel rolloutManagementViewModel)
		{
			// Null means no data could be loaded for this name; the caller then removes the copied
			// rollout.
			KeyValuePair<RolloutDataExtended, bool>? rolloutData = managerPersistence.GetRolloutData(importedRolloutName);
			if (rolloutData.HasValue)
			{
				RolloutDataExtended rolloutDataExtended = rolloutData.Value.Key;
				bool wasEditable = rolloutData.Value.Value;
				// The view model starts in read-only mode whatever the editable flag says.
				IRolloutSettingsViewModel viewModel = rolloutSettingsViewModelFactory.Create(rolloutDataExtended, rolloutManagementViewModel, wasEditable, EditMode.ReadOnly);

				if (!wasEditable)
				{
					// When the flag is false, the rollout is fetched from the update service and
					// the view model is moved to edit mode with it.
					IRollout rollout = RolloutCommandHelper.TryGetRolloutFromUpdateServiceWithoutPassword(rolloutManagementViewModel.RolloutManager, messageBox, viewModel.Name);
					viewModel.ChangeToEditMode(rollout);
				}

				rolloutManagementViewModel.Rollouts.Add(viewModel);

				return viewModel;
			}

			return null;
		}

		/// <summary>
		/// Files whose root is not "Rollout", or whose Name contains characters invalid in file
		/// names, are reported and not added. A missing Name is reported as invalid too.
		/// </summary>
		private void GetRolloutNameAndPath(string path, List<KeyValuePair<string, string>> rolloutPathWithNamePair)
		{
			// Execute clears the read-only flag on each file before calling this, ahead of this
			// open that asks for write access.
			using (Stream stream = fileSystemAccess.OpenFile(path, FileAccess.ReadWrite))
			{
				// XDocument.Load throws XmlException for malformed XML. Such a file is reported as
				// invalid.
				XDocument xdoc;
				try
				{
					xdoc = XDocument.Load(stream);
				}
				catch (XmlException)
				{
					messageBox.Show(string.Format(SessionManagementResources.UpdateManager_SessionManagement_InvalidRolloutInfoFile, path), Resources.BundleImportError, LandaliaMessageBoxMessageType.Warn, LandaliaMessageBoxButton.OK);
					return;
				}

				if (xdoc.Root == null || xdoc.Root.Name != "Rollout")
				{
					messageBox.Show(string.Format(SessionManagementResources.UpdateManager_SessionManagement_InvalidRolloutInfoFile, path), Resources.BundleImportError, LandaliaMessageBoxMessageType.Warn, LandaliaMessageBoxButton.OK);
					return;
				}

				rolloutName = xdoc.Root.GetElementValue("Name");
				if (rolloutName == null || rolloutName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
				{
					messageBox.Show(string.Format(SessionManagementResources.UpdateManager_SessionManagement_InvalidRolloutInfoFile, path), Resources.BundleImportError, LandaliaMessageBoxMessageType.Warn, LandaliaMessageBoxButton.OK);
					return;
				}
			}

			// Reached only when all three checks pass; every rejection above returns without
			// adding a pair.
			rolloutPathWithNamePair.Add(new KeyValuePair<string, string>(path, rolloutName));
		}

		private void InitializeOpenFileDialog()
		{
			openFileDialog.Reset();
			// Multi-select lets one dialog run import several rollout files at once.
			openFileDialog.MultiSelect = true;
			openFileDialog.Title = Resources.ImportRolloutTitle;
			openFileDialog.Filter = Resources.XmlFiles;
		}

		private void TryToAddImportedRolloutToRolloutList(List<KeyValuePair<string, string>> newRolloutNameAndPathPairs, IRolloutManagementViewModel rolloutManagementViewModel)
		{
			// Iterates over a snapshot because failed pairs are removed from the list inside the
			// loop.
			foreach (var pair in newRolloutNameAndPathPairs.ToArray())
			{
				IRolloutSettingsViewModel viewModel = TryCreateViewModelForImportedRollout(pair.Value, rolloutManagementViewModel);

				if (viewModel == null)
				{
					newRolloutNameAndPathPairs.Remove(pair);
					// Removes the folder the copy step created, so a rollout that couldn't be
					// loaded leaves no files behind.
					fileSystemAccess.DeleteDirectory(Path.Combine(rolloutDirectory.FullName, pair.Value), true);
					MessageLogger.WriteInfo("General", Resources.ErrorWhileLoadingRolloutImportMessage, null, pair.Value);
				}
			}
		}
	}
}
