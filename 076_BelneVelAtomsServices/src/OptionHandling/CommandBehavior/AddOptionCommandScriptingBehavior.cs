using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileDelete;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.Enums;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AtomsServices.OptionHandling.CommandBehavior
{
	/// <summary>
	/// Add behaviour of a script: nobody can be asked, so every option without errors may be installed, missing
	/// dependent options are added, and file errors and warnings are written to the log.
	/// </summary>
	public sealed class AddOptionCommandScriptingBehavior : IAddOptionCommandBehavior
	{
		private readonly ITraceLogger logger = LoggerFactory.GetLogger(typeof(AddOptionCommandScriptingBehavior));

		public AddOptionCommandScriptingBehavior(IObjectStore objectStore)
		{
			// The "Option" entry of each catalog in the solution, as the default behaviour collects them.
			var catalogs = objectStore.Solution.Catalogs.Select(key => key.Value);
			this.RepositoryOptions =
				catalogs.Select(catalog => catalog["Option"] as IOptionDescription).Where(
					option => option != null).ToList();
			this.ShouldAddMissingOptions = true;
		}

		public IEnumerable<IOptionDescription> RepositoryOptions { get; private set; }

		public bool ShouldAddMissingOptions { get; set; }

		public HistoryRestoreType HistoryRestoreType
		{
			get { return HistoryRestoreType.RestoreHistory; }
		}

		/// <summary>
		/// Refuses when the installation data carry errors, as the controller and dialog behaviours do.
		/// </summary>
		public bool CanInstallOption(
			ICollection<OptionInstallationData> optionInstallationData, ControllerType controllerType,
			System.Version controllerVersion)
		{
			return !optionInstallationData.Any(data => data.HasErrors);
		}

		/// <summary>
		/// An option added by a script is removed again by a script: without dependencies.
		/// </summary>
		public IDeleteOptionCommandBehavior CreateDeleteOptionCommandBehavior(
			IOptionDescription optionToDelete, bool checkUsedDevices)
		{
			return new DeleteOptionCommandScriptingBehavior(false);
		}

		public void FileManipulationErrorsOccurred(
			IOptionDescription optionDescription, ICollection<FileManipulationError> errors,
			string manipulationLogFilePath, FileManipulationActionType actionType)
		{
			foreach (FileManipulationError error in errors)
			{
				this.logger.Error("{0} of option {1}: {2} in {3} ({4}) {5}", actionType, optionDescription?.Identifier, error.ErrorType, error.TargetFile, error.ControlFile, error.AdditionalMessage);
			}
		}

		public void FileUpdateErrorsOccurred(
			IOptionDescription optionDescription, ICollection<FileManipulationError> errors,
			string updateLogFilePath)
		{
			foreach (FileManipulationError error in errors)
			{
				this.logger.Error("Update of option {0}: {1} in {2} ({3}) {4}", optionDescription?.Identifier, error.ErrorType, error.TargetFile, error.ControlFile, error.AdditionalMessage);
			}
		}

		public void FileUpdateWarningsOccurred(
			IOptionDescription optionDescription, ICollection<FileManipulationError> warnings)
		{
			foreach (FileManipulationError warning in warnings)
			{
				this.logger.Warning("Update of option {0}: {1} in {2} ({3}) {4}", optionDescription?.Identifier, warning.ErrorType, warning.TargetFile, warning.ControlFile, warning.AdditionalMessage);
			}
		}

		public void FileDeleteErrorsOccurred(
			IOptionDescription optionDescription, ICollection<FileDeleteError> errors)
		{
			foreach (FileDeleteError error in errors)
			{
				this.logger.Error("Deleting a file of option {0}: {1} {2} {3}", optionDescription?.Identifier, error.ErrorType, error.FileToDelete, error.AdditionalMessage);
			}
		}

		public void ExtractBlobFiles(IOptionDescription option, IDeviceController deviceController, IObjectStore objectStore)
		{
		}

		public bool UpdateOptionAsManualOption(IOptionDescription addedOption, ICollection<OptionInstallationData> optionInstallationData)
		{
			return false;
		}
	}
}
