/*
 * Writes a trace configuration either to a device or to an XML file in the user configuration
 * directory. Before writing, it can validate and can rebuild the configuration from the view
 * model's collectors. Both Save overloads lead into the seven-argument Save, which runs
 * validation, then collection, then SaveCore in that order, and turns any exception into a logged
 * false result. SaveAs validates once itself and saves a freshly built configuration under the new
 * name. Only after that succeeds does it make that configuration and its file information the
 * loaded ones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Common.ApplicationServices.Dialogs;
using BelneVel.Common.ResourceAccess;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.WorkVisual.Trace.Config.DataContracts;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.Util;
using BelneVel.WorkVisual.Trace.Config.Util.Extensions;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration
{
	using TraceConfiguration = BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration.TraceConfiguration;

	public class TraceConfigurationSaver : ITraceConfigurationSaver
	{
		[NotNull] private readonly IDialogService dialogService;
		[NotNull] private readonly IFileSystemAccess fileSystemAccess;
		[NotNull] private readonly IOnlineTraceAccess onlineTraceAccess;
		/// <summary>
		/// Used in this class only for the warning dialog shown when validation reports errors.
		/// </summary>
		[NotNull] private readonly IIndexedResourceAccessor resourceAccessor;

		[NotNull] private readonly ITraceAccess<TraceConfiguration> traceAccess;
		[NotNull] private readonly ITraceConfigurationValidator traceConfigValidator;
		/// <summary>
		/// Each collector writes its part of the view model into the configuration; they run in
		/// list order during TryCollectViewModelChanges.
		/// </summary>
		[NotNull] private readonly List<ITraceConfigurationCollector> traceConfigurationCollectors;

		public TraceConfigurationSaver(
			[NotNull] List<ITraceConfigurationCollector> traceConfigurationCollectors,
			[NotNull] ITraceAccess<TraceConfiguration> traceAccess,
			[NotNull] ITraceConfigurationValidator traceConfigValidator, [NotNull] IOnlineTraceAccess onlineTraceAccess,
			[NotNull] IDialogService dialogService, [NotNull] IFileSystemAccess fileSystemAccess, [NotNull] IIndexedResourceAccessor resourceAccessor)
		{
			if (traceConfigurationCollectors == null) throw new ArgumentNullException("traceConfigurationCollectors");
			if (traceAccess == null) throw new ArgumentNullException("traceAccess");
			if (traceConfigValidator == null) throw new ArgumentNullException("traceConfigValidator");
			if (onlineTraceAccess == null) throw new ArgumentNullException("onlineTraceAccess");
			if (dialogService == null) throw new ArgumentNullException("dialogService");
			if (fileSystemAccess == null) throw new ArgumentNullException("fileSystemAccess");
			this.traceConfigurationCollectors = traceConfigurationCollectors;
			this.traceAccess = traceAccess;
			this.traceConfigValidator = traceConfigValidator;
			this.onlineTraceAccess = onlineTraceAccess;
			this.dialogService = dialogService;
			this.fileSystemAccess = fileSystemAccess;
			this.resourceAccessor = resourceAccessor;
		}

		/// <summary>
		/// Returns true only after the upload or file write has returned; it returns false when the
		/// user declines to save an invalid configuration, when collecting fails, or when any step
		/// throws.
		/// </summary>
		public bool Save(ITraceConfigurationViewModel traceConfigurationViewModel, string fileName,
			TraceConfiguration traceConfiguration, ConfigurationSource configurationSource, bool askForValidationResult,
			bool collectViewModelChanges, bool activateTraceConfigurationOnline)
		{
			try
			{
				// Validate takes no arguments, so this check does not look at the
				// traceConfiguration passed in here; answering Yes in the dialog lets the save go
				// on.
				if (askForValidationResult && IsSaveOperationCanceled(traceConfigurationViewModel.CommonPageVM)) return false;
				if (collectViewModelChanges)
					if (!TryCollectViewModelChanges(traceConfiguration))
						return false;
				var fileNameWithExtension = fileName.BuildFileNameWithExtension(".xml");
				SaveCore(traceConfigurationViewModel.TraceUserConfigurationDirectory, configurationSource,
					traceConfiguration, fileNameWithExtension, activateTraceConfigurationOnline);
				// The changed flag is cleared only after SaveCore returns, so a failed write
				// leaves the view model marked as modified.
				traceConfigurationViewModel.ConfigChanged = false;
				MessageLogger.WriteInfo("General", Constants.ConfigurationSaved, null, fileName, configurationSource.DisplayName);
				return true;
			}
			catch (Exception exception)
			{
				// Exceptions from the upload, the file write or the collectors end up here, so
				// callers get false instead of an exception.
				MessageLogger.WriteError("General", Constants.MessageSaveExceptionError, null,
					exception.Message);
				DebugLogger.WriteError(exception);
				return false;
			}
		}

		/// <summary>
		/// Always asks about validation errors and never activates the configuration online;
		/// wipeNonNecessaryItems is passed on as the collectViewModelChanges flag.
		/// </summary>
		public bool Save(ITraceConfigurationViewModel traceConfigurationViewModel, string fileName,
			TraceConfiguration traceConfiguration, ConfigurationSource configurationSource, bool saveIfNotChanged,
			bool wipeNonNecessaryItems)
		{
			// Without changes there is nothing to write unless the caller asks for it.
			if (!saveIfNotChanged && !traceConfigurationViewModel.ConfigChanged)
				return true;

			return Save(traceConfigurationViewModel, fileName, traceConfiguration, configurationSource, true, wipeNonNecessaryItems, false);
		}

		/// <summary>
		/// The new name comes without an extension: for "MyTrace" the file becomes "MyTrace.xml"
		/// while the display name stays "MyTrace".
		/// </summary>
		public bool SaveAs(ITraceConfigurationViewModel traceConfigurationViewModel, string newFileName)
		{
			ICommonPageViewModel commonPageViewModel = traceConfigurationViewModel.CommonPageVM;

			// Validation is asked here once, and the inner Save is called with
			// askForValidationResult false, so the dialog does not appear twice.
			if (IsSaveOperationCanceled(commonPageViewModel)) return false;

			// Starts empty and is filled by the collectors, because the inner Save runs with
			// collectViewModelChanges true; the loaded configuration object is not touched until
			// the save has succeeded.
			var traceConfiguration = new TraceConfiguration();

			var newFileNameWithExtension = string.Format("{0}{1}", newFileName, ".xml");

			// Reuses an existing user-specific entry with the same file name and display name
			// instead of building a second one for the same file.
			var newTraceConfigurationInformation =
				commonPageViewModel.TraceConfigurations.FirstOrDefault(
					c =>
						c.FileName == newFileNameWithExtension && c.DisplayName == newFileName &&
						c.TraceConfigurationType == TraceConfigurationType.UserSpecific);

			if (newTraceConfigurationInformation == null)
				newTraceConfigurationInformation = new TraceConfigurationFileInformation(newFileNameWithExtension,
					newFileName, TraceConfigurationType.UserSpecific);

			// Keeps the source of the loaded configuration, so a configuration that came from a
			// device is uploaded there under the new name and activated.
			if (!Save(traceConfigurationViewModel, newFileName, traceConfiguration,
				    traceConfigurationViewModel.LoadedConfigurationContainer.Source, false, true, true))
				return false;

			// The container is updated only after a successful save; on failure the previously
			// loaded configuration stays current.
			traceConfigurationViewModel.LoadedConfigurationContainer.TraceConfiguration = traceConfiguration;
			traceConfigurationViewModel.LoadedConfigurationContainer.ConfigInfo = newTraceConfigurationInformation;

			// The entry is added only when no equivalent one is listed, which covers both a reused
			// entry and a newly created one.
			if (!commonPageViewModel.TraceConfigurations.HasEquivalent(newTraceConfigurationInformation))
				commonPageViewModel.TraceConfigurations.Add(newTraceConfigurationInformation);

			return true;
		}


		/// <summary>
		/// Returns true only when validation found errors and the user answered No; with no errors
		/// it returns false without any dialog. The validation result is stored on the page view
		/// model in both cases.
		/// </summary>
		private bool IsSaveOperationCanceled(ICommonPageViewModel commonPageViewModel)
		{
			commonPageViewModel.ValidationErrors = traceConfigValidator.Validate();
			if (!commonPageViewModel.HasValidationErrors) return false;
			var result = dialogService.ModalMessageBox(resourceAccessor,
                Constants.TitleRscKey, MessageBoxSymbol.Warning, MessageBoxButtons.YesNo,
				Properties.Resources.DialogMessageContentInvalid);
			return result == MessageBoxButtons.No;
		}

		/// <summary>
		/// Modules is replaced and Triggers is cleared before the collectors run, so the
		/// configuration holds only what the collectors write now. If a collector throws, the
		/// configuration is left partly rebuilt and false is returned, which makes Save stop before
		/// writing.
		/// </summary>
		private bool TryCollectViewModelChanges(TraceConfiguration loadedConfiguration)
		{
			try
			{
				loadedConfiguration.Modules = new Modules();
				loadedConfiguration.Triggers.Clear();
				foreach (var tcController in traceConfigurationCollectors)
					tcController.Collect(loadedConfiguration);
				return true;
			}
			catch (Exception exception)
			{
				MessageLogger.WriteError("General",
					Constants.MessageSaveConfigurationCollectingInfoFailedDiscardChanges, exception.Message);
				return false;
			}
		}

		/// <summary>
		/// The target is chosen by the source. An online source is uploaded to the device at its
		/// base address. Any other source is written under configurationDirectory, and the
		/// directory is created first when it does not exist.
		/// </summary>
		private void SaveCore(string configurationDirectory, ConfigurationSource loadedSource,
			TraceConfiguration traceConfiguration, string fileNameWithExtension, bool activateTraceConfigurationOnline)
		{
			if (loadedSource.IsOnlineSource)
			{
				var baseAddress = loadedSource.DeviceInfo.BaseAddress;
				onlineTraceAccess.UploadTraceConfig(baseAddress, fileNameWithExtension, loadedSource.DisplayName,
					traceConfiguration, activateTraceConfigurationOnline);
			}
			else
			{
				if (!fileSystemAccess.DirectoryExists(configurationDirectory))
					fileSystemAccess.CreateDirectory(configurationDirectory);

				var savePath = Path.Combine(configurationDirectory, fileNameWithExtension);
				traceAccess.Save(traceConfiguration, savePath);
			}
		}
	}
}
