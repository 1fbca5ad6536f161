/*
 * Default delete behavior that allows every deletion, ignoring all of CanDeleteOption's arguments,
 * and leaves file-manipulation errors unhandled; only the dependency flag given at construction
 * differs between instances.
 */
using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.AtomsServices.OptionHandling.CommandBehavior
{
	public class DeleteOptionCommandDefaultBehavior : IDeleteOptionCommandBehavior
	{
		public DeleteOptionCommandDefaultBehavior(bool removeDependencies)
		{
			this.RemoveDependencies = removeDependencies;
		}

		public void FileManipulationErrorsOccurred(
			IOptionDescription optionDescription, ICollection<FileManipulationError> errors,
			string manipulationLogFilePath, FileManipulationActionType actionType)
		{
		}

		public bool CanDeleteOption(
			IOptionDescription option, ICollection<OptionInstallationData> optionInstallationData,
			ControllerType controllerType, System.Version controllerVersion,
			ICollection<IOptionDescription> deviceControllerOptions)
		{
			return true;
		}

		/// <summary>
		/// Fixed at construction; the add behavior's default factory always passes false.
		/// </summary>
		public bool RemoveDependencies { get; private set; }
	}
}
