/*
 * Wraps another option command behavior and forwards each file-manipulation error report to it
 * unchanged, with the same four arguments.
 */
using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.Enums;
using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.AtomsServices.OptionHandling.CommandBehavior
{
	public class OptionCommandBehavior : IOptionCommandBehavior
	{
		private readonly IOptionCommandBehavior optionCommandBehaviour;

		/// <summary>
		/// The inner behavior is stored without a null check, so a null here only shows up as a
		/// NullReferenceException when an error is forwarded.
		/// </summary>
		public OptionCommandBehavior(IOptionCommandBehavior optionCommandBehaviour)
		{
			this.optionCommandBehaviour = optionCommandBehaviour;
		}

		public void FileManipulationErrorsOccurred(
			IOptionDescription optionDescription, ICollection<FileManipulationError> errors,
			string manipulationLogFilePath, FileManipulationActionType actionType)
		{
			this.optionCommandBehaviour.FileManipulationErrorsOccurred(
				optionDescription, errors, manipulationLogFilePath, actionType);
		}
	}
}
