/*
 * Supplies the default, permissive behavior for adding an option: it always allows installation,
 * always asks for history to be restored, never turns the option into a manual one, and hands back
 * a delete behavior that keeps dependencies. The option descriptions found in the object store's
 * catalogs are collected once, when the object is built. The error, warning and blob-extraction
 * callbacks have empty bodies, so reports sent to this behavior are not acted on here.
 */
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileDelete;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.Enums;
using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.AtomsServices.OptionHandling.CommandBehavior
{
	public sealed class AddOptionCommandDefaultBehavior : IAddOptionCommandBehavior
	{
		public AddOptionCommandDefaultBehavior(IObjectStore objectStore)
		{
			// Each catalog's "Option" entry is kept only when it is an IOptionDescription; ToList
			// takes the snapshot now, so catalogs added to the store later are not seen.
			var catalogs = objectStore.Solution.Catalogs.Select(key => key.Value);
			this.RepositoryOptions =
				catalogs.Select(catalog => catalog["Option"] as IOptionDescription).Where(
					option => option != null).ToList();
		}

		public IEnumerable<IOptionDescription> RepositoryOptions { get; private set; }

		public bool ShouldAddMissingOptions { get; set; }

		public HistoryRestoreType HistoryRestoreType
		{
			get { return HistoryRestoreType.RestoreHistory; }
		}

		public bool CanInstallOption(
			ICollection<OptionInstallationData> optionInstallationData, ControllerType controllerType,
			System.Version controllerVersion)
		{
			return true;
		}

		public IDeleteOptionCommandBehavior CreateDeleteOptionCommandBehavior(
			IOptionDescription optionToDelete, bool checkUsedDevices)
		{
			// Both arguments are ignored; false makes the returned behavior report
			// RemoveDependencies as false.
			return new DeleteOptionCommandDefaultBehavior(false);
		}

		public void FileManipulationErrorsOccurred(
			IOptionDescription optionDescription, ICollection<FileManipulationError> errors,
			string manipulationLogFilePath, FileManipulationActionType actionType)
		{
			
		}

		public void FileUpdateErrorsOccurred(
			IOptionDescription optionDescription, ICollection<FileManipulationError> errors,
			string updateLogFilePath)
		{
		}

		public void FileUpdateWarningsOccurred(
			IOptionDescription optionDescription, ICollection<FileManipulationError> warnings)
		{
		}

		public void FileDeleteErrorsOccurred(
			IOptionDescription optionDescription, ICollection<FileDeleteError> errors)
		{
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
