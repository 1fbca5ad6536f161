/*
 * Handles file manipulation errors for an option by logging the errors that are not silent and
 * showing them in a dialog.
 */
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.OptionHandling.CommandBehavior;
using BelneVel.AtomsServices.OptionHandling.FileManipulations;
using System.Collections.Generic;
using BelneVel.WorkVisualCommonUI.Dialogs.Options.Views;
using BelneVel.WorkVisualCommonUI.Dialogs.Options.ViewModels;
using System.Linq;
using BelneVel.AFApplicationCore;
using Syritia.Components;

namespace BelneVel.CellConfiguration.ViewModel
{
	public class OptionCommandCellConfigurationBehavior : IOptionCommandBehavior
	{
		private readonly FileManipulationActionType manipulationActionType;

		public OptionCommandCellConfigurationBehavior(FileManipulationActionType actionType)
		{
			manipulationActionType = actionType;
		}

		public void FileManipulationErrorsOccurred(IOptionDescription optionDescription, ICollection<FileManipulationError> errors, string manipulationLogFilePath, FileManipulationActionType actionType)
		{
			// Silent errors are dropped before both logging and display, so neither the log nor
			// the dialog sees them.
			var filteredErrors = errors.Where(x => !x.Severity.Equals(MessageSeverity.Silent)).ToList();

			FileManipulationLogger.LogMessages(filteredErrors, optionDescription, actionType);
			// The dialog receives the action type given to the constructor, while the logger above
			// receives the one passed to this call.
			TheApplication.ShowWpfDialog(new FileManipulationsMessagesDialog(new FileManipulationsMessagesDialogViewModel(ManipulationType.Activation, optionDescription, filteredErrors, manipulationLogFilePath, manipulationActionType)));
		}
	}
}
