/*
 * Implements the option-deletion callbacks for scripted runs, which have no one to ask or warn.
 * The delete check always passes, and file manipulation errors go to the trace log only, so the
 * script goes on. Whether dependencies are removed is fixed by the constructor.
 */
using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AtomsServices.OptionHandling.CommandBehavior
{
	/// <summary>
	/// Delete behaviour of a script: deletion is always allowed and file errors are written to the log.
	/// </summary>
	public class DeleteOptionCommandScriptingBehavior : IDeleteOptionCommandBehavior
	{
		private readonly ITraceLogger logger = LoggerFactory.GetLogger(typeof(DeleteOptionCommandScriptingBehavior));

		public DeleteOptionCommandScriptingBehavior(bool removeDependencies)
		{
			this.RemoveDependencies = removeDependencies;
		}

		public void FileManipulationErrorsOccurred(
			IOptionDescription optionDescription, ICollection<FileManipulationError> errors,
			string manipulationLogFilePath, FileManipulationActionType actionType)
		{
			foreach (FileManipulationError error in errors)
			{
				// One log line is written for each error and nothing is thrown. The
				// null-conditional lets a missing option description still produce the line.
				this.logger.Error("{0} of option {1}: {2} in {3} ({4}) {5}", actionType, optionDescription?.Identifier, error.ErrorType, error.TargetFile, error.ControlFile, error.AdditionalMessage);
			}
		}

		/// <summary>
		/// The controller type, controller version and the options installed on the controller do
		/// not affect the answer.
		/// </summary>
		public bool CanDeleteOption(
			IOptionDescription option, ICollection<OptionInstallationData> optionInstallationData,
			ControllerType controllerType, System.Version controllerVersion,
			ICollection<IOptionDescription> deviceControllerOptions)
		{
			return true;
		}

		/// <summary>
		/// Set only by the constructor, so it stays the same for the life of the behavior.
		/// </summary>
		public bool RemoveDependencies { get; private set; }
	}
}
