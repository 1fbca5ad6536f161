/*
 * Decides whether an option may be deleted. It can block the deletion while devices of the option
 * are in use, and it can show a summary dialog of the files each deletion would change.
 * CanDeleteOption runs its checks in a fixed order. It allows everything when both flags are off,
 * and it refuses if the option itself has active devices. It can then compute the modified files
 * and ask for confirmation. Finally it refuses if any option scheduled for deletion still has
 * active devices. RemoveDependencies is only stored for callers to read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Text;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AFApplicationCore;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.CommandBehavior;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles;
using BelneVel.AtomsServices.OptionHandling.Enums;
using BelneVel.AtomsServices.OptionHandling.FileManipulations;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.CoreUtil.Logging;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.Common;
using BelneVel.DeploymentPackage.OptionPackage.KopConfiguration;
using BelneVel.DeploymentPackage.OptionPackage.UserFiles;
using BelneVel.WorkVisualCommonUI.Dialogs.Options.ViewModels;
using BelneVel.WorkVisualCommonUI.Dialogs.Options.Views;
using ModificationType = BelneVel.AtomsServices.OptionHandling.Contracts.ModificationType;

namespace BelneVel.WorkVisualCommonUI.Dialogs.Options.Behavior
{
	public class DeleteOptionCommandDialogBehavior : OptionCommandDialogBehavior, IDeleteOptionCommandBehavior
	{
		/// <summary>
		/// One logger is shared by all instances and writes the error entries for blocked
		/// deletions.
		/// </summary>
		private static readonly MessageLogger MessageLog = new MessageLogger("General", "BelneVel.AtomsServices.Resources");

		private readonly bool checkUsedDevices;
		private readonly bool showDeleteSummaryDialog;

		private readonly IKrcOptionModifiedFilesProvider workVisualOptionModifiedFilesProvider;

		private readonly IKopConfigurationAccess kopConfigurationAccess;

		private readonly IOptionPackageAccess optionPackageAccess;

		private readonly IProgress progress;

		private readonly IComparer modifiedFileAdapterComparer = new ModifiedFileAdapterComparer();

		public DeleteOptionCommandDialogBehavior(bool checkUsedDevices, bool showDeleteSummaryDialog,
			bool removeDependencies, [CanBeNull] IProgress progress) : base(FileManipulationActionType.Delete)
		{
			this.checkUsedDevices = checkUsedDevices;
			this.showDeleteSummaryDialog = showDeleteSummaryDialog;
			this.progress = progress;
			workVisualOptionModifiedFilesProvider =
				new WorkVisualOptionModifiedFilesProvider(new UserFileTargetProvider(), new NullableUserFileHistoryManager());
			optionPackageAccess = OptionPackageAccess.Instance;
			kopConfigurationAccess = new KopConfigurationAccess();
			RemoveDependencies = removeDependencies;
		}

		public bool RemoveDependencies { get; private set; }

		public bool CanDeleteOption(IOptionDescription option, ICollection<OptionInstallationData> optionInstallationData,
			ControllerType controllerType, Version controllerVersion, ICollection<IOptionDescription> deviceControllerOptions)
		{
			// With both flags false, deletion is always allowed, with no dialog and no device
			// check.
			if (!showDeleteSummaryDialog && !checkUsedDevices)
			{
				return true;
			}

			// The target option is checked before any file calculation, so a blocked delete never
			// opens the summary dialog.
			if (checkUsedDevices && OptionCommandHelper.HaveActiveDevicesInUse(option))
			{
				var title = string.Format(Properties.Resources.CannotDeleteOptionDevicesAreUsedNew, option.Identifier, string.Empty);
				var message = string.Format(Properties.Resources.CannotDeleteObjectDevicesAreUsed, option.Identifier);
				MessageLog.AddError("CannotDeleteObjectDevicesAreUsed", option.Identifier);
				LandaliaMessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Hand);

				return false;
			}

			// Only Delete records feed the summary and the later device check. The list is built
			// once and reused by both.
			var deleteOptionInstallationData =
				optionInstallationData.Where(i => i.InstructionOperationType == InstructionOperationType.Delete).ToList();

		    if (showDeleteSummaryDialog)
			{
				var installedOptions = deviceControllerOptions.Union(optionInstallationData.Select(data => data.Option)).ToList();
				// This fills in modified files on every record, not just the Delete ones. The
				// filtered list holds the same objects, so the summary sees the files added here.
				OptionDialogViewModelHelper.AddKrcModifiedFilesToOptionInstallationData(
					optionInstallationData, InstallationAction.Install, controllerType, controllerVersion,
					workVisualOptionModifiedFilesProvider, optionPackageAccess, kopConfigurationAccess, installedOptions, progress);

				var result = GetDeleteSummaryDialogResult(option, deleteOptionInstallationData, modifiedFileAdapterComparer);

				// A cancelled or closed dialog returns false or null, and either one refuses the
				// deletion.
				if (result == null || !result.Value)
				{
					return false;
				}
			}

			// This runs after confirmation and checks every option scheduled for deletion, not
			// only the target.
			if (checkUsedDevices && ShowCannotDeleteObjectDialogInCaseOfUsedDevices(option, deleteOptionInstallationData))
			{
				return false;
			}

			return true;
		}

		private static bool ShowCannotDeleteObjectDialogInCaseOfUsedDevices(IOptionDescription option,
			IEnumerable<OptionInstallationData> deleteOptionInstalaltionData)
		{
			// All blocking options are collected first, so one message box lists each of them
			// instead of stopping at the first.
			bool canNeverBeDeleted = false;
			var messageBuilder = new StringBuilder();

			// Start from the end to provide a nice output order.
			foreach (var deleteOptionInstallationData in deleteOptionInstalaltionData.Reverse())
			{
				if (OptionCommandHelper.HaveActiveDevicesInUse(deleteOptionInstallationData.Option))
				{
					MessageLog.AddError("CannotDeleteObjectDevicesAreUsed");
					messageBuilder.AppendLine(string.Format(Properties.Resources.CannotDeleteObjectDevicesAreUsed,
						deleteOptionInstallationData.OptionIdentifier));
					canNeverBeDeleted = true;
				}
			}

			// Returns true when deletion must be blocked. The caller then refuses it.
			if (canNeverBeDeleted)
			{
				var title = string.Format(Properties.Resources.CannotDeleteOptionDevicesAreUsedNew, option.Identifier, string.Empty);
				LandaliaMessageBox.Show(messageBuilder.ToString(), title, MessageBoxButton.OK,
					MessageBoxImage.Hand);
				return true;
			}

			return false;
		}

		private static bool? GetDeleteSummaryDialogResult(IOptionDescription option,
			List<OptionInstallationData> deleteOptionData, IComparer modifiedFileAdapterComparer)
		{
			var viewModelOptionMessageDialog = OptionDialogViewModelHelper.BuildDeleteOptionDescriptionDialogViewModel(option, deleteOptionData);

			// Each Delete record becomes one adapter in the dialog, with its files ordered by
			// modification type and then by path.
			foreach (var operation in deleteOptionData)
			{
				var modifiedFiles =
					operation.AllModifiedFiles.Select(modifiedFile => new ModifiedFileAdapter(modifiedFile))
						.OrderBy(x => x.ModificationType).ThenBy(x => x.Path).ToList();

				var optionDescriptionAdapter =
					new OperationOptionAdapter(operation.Option, InstructionOperationType.Delete, operation.Message,
						operation.AdditionalInformation, operation.InstructionOriginType, modifiedFiles, modifiedFileAdapterComparer);

				OptionDialogViewModelHelper.CalculateModificationTypeCounts(optionDescriptionAdapter, false);
				viewModelOptionMessageDialog.OptionInstructionAdapters.Add(optionDescriptionAdapter);
			}

			var optionDialog = new OptionMessageDialog { DataContext = viewModelOptionMessageDialog };

			// The nullable dialog result is passed back unchanged; CanDeleteOption treats anything
			// but true as a refusal.
			return TheApplication.ShowWpfDialog(optionDialog);
		}
	}
}
