/*
 * Builds ImportRolloutCommand instances from seven injected services. Each service is checked for
 * null once, here, and Create passes the same instances to every command it makes. All such
 * commands therefore share one file dialog, message box launcher, persistence and rollout
 * directory. A command built this way has no state left over from earlier commands except what
 * these shared services hold.
 */
using System;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.View;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.IO;
using BelneVel.UpdateManager.Persistence;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;

namespace BelneVel.UpdateManager.Commands.RolloutManager
{
	public class ImportRolloutCommandFactory : IImportRolloutCommandFactory
	{
		private readonly IFileSystemAccess fileSystemAccess;
		private readonly ILandaliaMessageBoxLauncher messageBox;
		private readonly IOpenFileDialog openFileDialog;
		private readonly IRolloutDirectory rolloutDirectory;
		private readonly IFileInfoFactory fileInfoFactory;
		private readonly IRolloutSettingsViewModelFactory rolloutSettingsViewModelFactory;
		private readonly IUpdateManagerPersistence managerPersistence;

		/// <summary>
		/// Throws ArgumentNullException for the first null argument in parameter order, before any
		/// field is assigned.
		/// </summary>
		public ImportRolloutCommandFactory([NotNull] IFileSystemAccess fileSystemAccess, [NotNull] ILandaliaMessageBoxLauncher messageBox, [NotNull] IOpenFileDialog openFileDialog, [NotNull] IRolloutDirectory rolloutDirectory, [NotNull] IFileInfoFactory fileInfoFactory, [NotNull] IRolloutSettingsViewModelFactory rolloutSettingsViewModelFactory, [NotNull] IUpdateManagerPersistence managerPersistence)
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

		public ICommand Create()
		{
			// Each call returns a new command, but all of them use the same service instances
			// stored in this factory.
			return new ImportRolloutCommand(fileSystemAccess, messageBox, openFileDialog, rolloutDirectory, fileInfoFactory, rolloutSettingsViewModelFactory, managerPersistence);
		}
	}
}
